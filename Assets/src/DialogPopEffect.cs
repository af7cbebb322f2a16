/*
 * Plays the elastic scale animations for dialogs through one instance, which Awake stores in
 * m_instance. PopupEffect scales the object with showEffect, and when that finishes it chains a
 * second scale with showEffect2 before calling the appear callback. DisappearEffect runs
 * hideEffect once and then calls its callback. The target object and both callbacks are kept in
 * fields, so starting a new effect before the previous one finishes replaces them.
 */
using UnityEngine;

public class DialogPopEffect : MonoBehaviour {

	public CommonEffectCfg showEffect;

	public CommonEffectCfg showEffect2;

	public CommonEffectCfg hideEffect;

	public CommonEffectCfg alphaEffect;

	// for disappear call
	public System.Action onFinishedCallBack;
	// for appear call
	public System.Action onAppearFinishedCallBack;

	private static DialogPopEffect m_instance;

	private GameObject gameObj;

	public static DialogPopEffect Instance
	{
		get
		{
			return m_instance;
		}
	}

	void Awake()
	{
		m_instance = this;
	}

	public void PopupEffect(GameObject obj)
	{
		PopupEffect(obj, null);
	}

	public void PopupEffect(GameObject obj, System.Action callBack)
	{
		onAppearFinishedCallBack = callBack;

		gameObj = obj;

		DoScaleTo(obj, showEffect, new EventDelegate(OnScaleBiggerFinished));
	}

	public void DisappearEffect(GameObject obj, System.Action onFinished)
	{
		onFinishedCallBack = onFinished;
		DoScaleTo(obj, hideEffect, new EventDelegate(OnDisappearFinished));
	}

	private void OnDisappearFinished()
	{
		if( null != onFinishedCallBack )
		{
			onFinishedCallBack();
		}
	}

	private void OnScaleBiggerFinished()
	{
		DoScaleTo(gameObj, showEffect2, new EventDelegate(OnDialogAppearFinished));
	}

	private void OnDialogAppearFinished()
	{
		if( null != onAppearFinishedCallBack )
		{
			onAppearFinishedCallBack();
		}
	}


	/// <summary>
	/// Snaps the scale to param1 on every axis, then tweens to param2. For example, param1 0.5 and
	/// param2 1.1 grows the object from half size to 110%. The finish delegate is one-shot, so it
	/// is removed after firing once.
	/// </summary>
	private void DoScaleTo(GameObject obj, CommonEffectCfg cfg, EventDelegate ed)
	{
		Vector3 v = Vector3.one * cfg.param2;

		obj.transform.localScale = Vector3.one * cfg.param1;

		UITweener tweener = TweenScale.Begin(obj, cfg.time, v);

		tweener.method = cfg.method;
		tweener.ignoreTimeScale = false;
		tweener.delay = cfg.delay;
		ed.oneShot = true;
		tweener.AddOnFinished(ed);
	}

	private void DoAlphaTo(GameObject obj, CommonEffectCfg cfg, EventDelegate ed)
	{
		UIPanel panel = obj.GetComponent<UIPanel>();
		UITweener tweener = TweenAlpha.Begin(obj, cfg.time, cfg.param2);
		
		tweener.method = cfg.method;
		tweener.ignoreTimeScale = false;
		tweener.delay = cfg.delay;
		ed.oneShot = true;
		tweener.AddOnFinished(ed);
	}
}
