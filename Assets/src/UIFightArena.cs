/*
 * Manages the fight HUD's arena progress strip and the stage switch effect. On start and on each
 * stage change, it sets the current and next arena icons and marks the stage icons as passed or
 * highlighted from the stage number's position within its group of five. StartSwitchStage shows
 * the effect, fades it in, replays the sprite animation and slides the stage name and unlock
 * labels to their targets. With autoClose false, it instead runs the stored callback when the name
 * move ends. When the fade tween finishes, the effect is either hidden or faded out, depending on
 * show and the auto-close flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIFightArena : MonoBehaviour
{
	private const string DEFAULT_ARENA_ICON = "mainscreen_top_arena001";
	public List<UIArena> arenaIcon;							// 关卡

	/// <summary>
	/// 每五个关卡通过之后，开始与下一个关卡衔接的过渡处理
	/// </summary>
	public UISprite stageStart;								// 每五个关卡结束的开始图片
	public UISprite stageEnd;								// 每五个关卡结束的结束图片
	public UILabel currentStage;							// 用来弹出警告的关卡数
	public FightStageUnlockEffect switchStage;				// 关卡切换效果
	public UISpriteAnimation spriteAnimation;				// 关卡动画,当关卡切换效果弹出后调用
	public UILabel stageName;								// 关卡名

	public UILabel labelUnlocked;							// 通过关卡后，下一个关卡解锁提示

	public CommonEffectCfg stageNamePositionCfg;			// 关卡移动到该位置
	public Transform stageNameTargetPosition;				// 关卡移动的位置的临时位置
	public Transform stageNameTargetInitPosition;			// 关卡移动的初始位置

	public CommonEffectCfg labelUnlockedPositionCfg;		// 解锁提示
	public Transform labelUnlockedTargetPosition;			// 解锁提示移动位置的临时位置
	public Transform labelUnlockedTargetInitPosition;		// 解锁提示移动的初始位置

	private bool show;
	private Action mCallBack;
	private bool autoCloseSwitchStageEffect = true;

	private void Start()
	{
		HandleOnStageChanged();
		FightMgr.OnStageChanged += HandleOnStageChanged;
	}

	private void OnDestroy()
	{
		FightMgr.OnStageChanged -= HandleOnStageChanged;
	}

	private void HandleOnStageChanged()
	{
		var stageNumber = PlayerDataMgr.Instance.currentStage;
		currentStage.text = stageNumber.ToString();

		var curArena = ChaosModule.stageCfg.GetArenaByStage(stageNumber);
		var nextArena = ChaosModule.stageCfg.GetNextArena(stageNumber);

		var curIconSpriteName = curArena.icon;
		var nextIconSpriteName = nextArena.icon;

		UIUtil.SetSprite(stageStart, curIconSpriteName, DEFAULT_ARENA_ICON);
		UIUtil.SetSprite(stageEnd, nextIconSpriteName, DEFAULT_ARENA_ICON);
		
		
		
		// For stage 12, index is 2, so icon 0 shows passed and icon 1 is highlighted. For stage
		// 10, index 0 becomes iconCount, so with five icons, icons 0 to 3 show passed and icon 4
		// is highlighted.
		int index = stageNumber % 5;
		int iconCount = arenaIcon.Count;
		int stageZoneValue = stageNumber / 5 * 5;
		if (index == 0)
		{
			index = iconCount;
		}
		else // show next zone reward
		{
			stageZoneValue += 5;
		}
		for (int i = 0; i < iconCount; i++)
		{
			if (arenaIcon[i].passTag != null)
			{
				arenaIcon[i].passTag.enabled = (i < index - 1);
			}
			if (arenaIcon[i].highLight != null)
			{
				arenaIcon[i].highLight.enabled = (i == index - 1);
			}
			
		}
	}

	/// <summary>
	/// 弹出切换关卡的特效
	/// </summary>
	/// <param name="prototype">Prototype.</param>
	public void StartSwitchStage(ArenaPrototype prototype, Action callBack)
	{
		mCallBack = callBack;
		// The callback is stored before delegating with autoClose false, so it runs when the stage
		// name finishes moving.
		StartSwitchStage(prototype,false);
	}

	public void StartSwitchStage(ArenaPrototype prototype, bool autoClose)
	{
		// show marks the effect as up; the first alpha finish with auto-close on starts the
		// fade-out and clears it.
		show = true;
		autoCloseSwitchStageEffect = autoClose;
		switchStage.InitUI(prototype);
		NGUITools.SetActive(switchStage.gameObject, true);
		// 开启动画的alpha，0.4s内显示，到最后一帧时开始等待.1s关闭动画
		StartTweenAlpha(0.0f, 1.0f, 0.0f);
		// 动画结束,显示名字和解锁提示
		// 重置多次调用动画时，名字和解锁提示的位置
		stageName.transform.localPosition = stageNameTargetInitPosition.localPosition;				// 名字
		labelUnlocked.transform.localPosition = labelUnlockedTargetInitPosition.localPosition;		// 解锁提示
		if(!spriteAnimation.gameObject.activeSelf)
		{
			NGUITools.SetActive(spriteAnimation.gameObject, true);
		}

		spriteAnimation.ResetToBeginning();

		// With auto-close, the move end runs an empty handler and closing is left to the alpha
		// tween; otherwise a one-shot delegate runs CallBack once and is then dropped.
		EventDelegate eventDelegateCall = null;
		if (autoClose)
		{
			eventDelegateCall = new EventDelegate(this, "OnTweenPositionFinished");
		}
		else 
		{
			eventDelegateCall = new EventDelegate(this, "CallBack");
			eventDelegateCall.oneShot = true;
		}

		UIEffectUtil.DoMoveTo(stageName.gameObject, 		stageNamePositionCfg,		stageNameTargetPosition.localPosition,		eventDelegateCall);
		UIEffectUtil.DoMoveTo(labelUnlocked.gameObject,		labelUnlockedPositionCfg,	labelUnlockedTargetPosition.localPosition,	null);
	}

	private void OnTweenPositionFinished()
	{
	}

	public void PlaySpriteAnimation()
	{
		if(!spriteAnimation.gameObject.activeSelf)
		{
			NGUITools.SetActive(spriteAnimation.gameObject, true);
		}
		
		spriteAnimation.ResetToBeginning();
	}

	public void CallBack()
	{
		if(mCallBack != null)
		{
			mCallBack();
		}
	}

	public void CloseStageSwitchEffect()
	{
		// Does nothing if the effect is already hidden.
		if (!switchStage.gameObject.activeSelf)
		{
			return;
		}
		
		// Forcing auto-close lets OnTweenAlphaFinished fade out an effect opened with autoClose
		// false; if show is already false, the effect is hidden at once.
		autoCloseSwitchStageEffect = true;
		OnTweenAlphaFinished();
	}
	/// <summary>
	/// 关卡弹出警告特效动画
	/// </summary>
	private void OnTweenAlphaFinished()
	{
		// 关卡动画执行完成，设置为不显示
		if (!show)
		{
			NGUITools.SetActive(switchStage.gameObject, false);
		}
		// 关卡动画执行完成，但提示框未关闭
		else if(autoCloseSwitchStageEffect)
		{
			// Fades out over 0.4 s after a 1 s delay; clearing show makes this tween's own finish
			// take the hide branch.
			StartTweenAlpha(1.0f, 0.0f, 1.0f);
			show = false;
		}
	}

	/// <summary>
	/// 开启动画的Alpha值
	/// </summary>
	public void StartTweenAlpha(float from, float to, float delay)
	{
		// The starting alpha is set directly on the sprite before the 0.4 s tween begins.
		switchStage.gameObject.GetComponent<UISprite>().alpha = from;
		var tweenAlpha = TweenAlpha.Begin(switchStage.gameObject, 0.4f, to);
		tweenAlpha.delay = delay;
		// TweenAlpha.Begin reuses the tween component already on the object, so the finish handler
		// is added only on the first call to avoid duplicate calls.
		if (tweenAlpha.onFinished.Count == 0)
		{
			var eventDelegate = new EventDelegate(this, "OnTweenAlphaFinished");
			tweenAlpha.AddOnFinished(eventDelegate);
		}
	}
}
