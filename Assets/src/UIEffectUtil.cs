/*
 * Tween helpers driven by CommonEffectCfg, a serializable bundle of delay, duration, easing
 * method, curve, two scale parameters and a sound. DoShowUp fades an object to an alpha and, when
 * param1 differs from 1, also pops its scale. The static helpers start NGUI scale, position or
 * replay tweens with the config's timing and attach a one-shot finish delegate if one is given.
 * The tweens follow the time scale, so setting Time.timeScale to 0 pauses them.
 */
using UnityEngine;

[System.Serializable]
public class CommonEffectCfg
{
	// elastic animation setting data
	public float delay = 0;

	public AnimationCurve animationCurve;

	public float time = 0.25f;

	public UITweener.Method method = UITweener.Method.EaseIn;
	
	public float param1 = 1;

	public float param2 = 1;

	public AudioClip sound;
}

public class UIEffectUtil : MonoBehaviour
{
	private AudioClip sound;

	public void DoShowUp(GameObject obj, CommonEffectCfg cfg, EventDelegate ed, bool playSound)
	{
		DoShowUp( obj, cfg, ed, 1, playSound );

	}

	public void DoShowUp( GameObject obj, CommonEffectCfg cfg, EventDelegate ed, float targetScale, bool playSound)
	{
		DoShowUp( obj, cfg, ed, targetScale, 1, playSound );
	}

	public void DoShowUp( GameObject obj, CommonEffectCfg cfg, EventDelegate ed, float targetScale, float alpha, bool playSound)
	{
		UITweener tweener = TweenAlpha.Begin(obj, cfg.time, alpha);
		
		tweener.method = cfg.method;
		tweener.ignoreTimeScale = false;
		tweener.delay = cfg.delay;
		if (ed != null)
		{
			ed.oneShot = true;
			tweener.AddOnFinished(ed);
		}

		// With a scale effect, the finish delegate moves from the alpha tween to the scale tween,
		// so it fires once, after the scale ends. This also clears any other finish handlers on
		// the alpha tweener.
		if(cfg.param1 != 1)
		{	
			tweener.onFinished.Clear ();
			DoScaleTo(obj, cfg, targetScale, ed);
		}

		if (playSound && cfg.sound != null && SoundEffectsSettingState.soundEffectsOn)
		{
			sound = cfg.sound;
			Invoke("PlaySound", cfg.delay);
		}
	}

	void PlaySound()
	{
		NGUITools.PlaySound(sound);
	}

	public static void DoScaleTo(GameObject obj, CommonEffectCfg cfg, float targetScale, EventDelegate ed)
	{
		// The end value is the current scale times targetScale, and the tween starts from param1
		// times that. For example, scale 1, targetScale 1 and param1 0.8 tweens from 0.8 up to 1.
		Vector3 newScale = obj.transform.localScale * targetScale;
		
		obj.transform.localScale = newScale * cfg.param1;
		
		DoScale(obj, cfg.time, cfg.delay, cfg.method, newScale, ed);
	}

	public static void DoScaleTo(GameObject obj, CommonEffectCfg cfg, EventDelegate ed = null)
	{
		Vector3 sv = Vector3.one * cfg.param1;
		
		DoScale(obj, cfg.time, cfg.delay, cfg.method, sv, ed);
	}

	public static void DoScaleTo(GameObject obj, CommonEffectCfg cfg, Vector3 targetScale, EventDelegate ed)
	{	
		DoScale(obj, cfg.time, cfg.delay, cfg.method, targetScale, ed);
	}

	private static void DoScale(GameObject obj, float time, float delay, UITweener.Method method, Vector3 targetScale, EventDelegate ed)
	{
		UITweener tweener = TweenScale.Begin(obj, time, targetScale);
		
		tweener.method = method;
		tweener.ignoreTimeScale = false;
		tweener.delay = delay;
		if (ed != null)
		{
			ed.oneShot = true;
			tweener.AddOnFinished(ed);
		}
	}
	
	public static void DoMoveTo(GameObject obj, CommonEffectCfg cfg, Vector3 pos, EventDelegate ed)
	{
		UITweener tweener = TweenPosition.Begin(obj, cfg.time, pos);
		
		tweener.method = cfg.method;
		tweener.ignoreTimeScale = false;
		tweener.delay = cfg.delay;
		tweener.animationCurve = cfg.animationCurve;

		if (ed != null)
		{
			ed.oneShot = true;
			tweener.AddOnFinished(ed);
		}
	}
	
	public static void PlayShow(GameObject obj)
	{
		UITweener[] tweeners = obj.GetComponents<UITweener>();
		System.Array.ForEach<UITweener>( tweeners, t => {
			t.ResetToBeginning();
			t.Play(true);
		});
	}
}
