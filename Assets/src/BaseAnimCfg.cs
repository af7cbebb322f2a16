using System;
using UnityEngine;

[Serializable]
public class BaseAnimCfg
{
	public string name;
	public AnimationClip anim;

	/// <summary>
	/// 这个 idle 类型的渐进动作的动作名；
	/// 如果相关的属性没填写，那么返回 null。
	/// </summary>
	public string Name
	{
		// If name is null or empty, this falls back to the clip name, and returns null when there
		// is no clip either.
		get
		{
			return string.IsNullOrEmpty(name) ? (anim != null ? anim.name : null) : name;
		}
	}
}

[Serializable]
public class IdleCfg : BaseAnimCfg {

	public AnimationScenario scenario;

	public SoundCfg[] sounds;

	/// <summary>
	/// 骰子点数，作为权值与优先级。
	/// </summary>
	public float weight = 1; // 默认给 1。

}

[Serializable]
public class InterimCfg : BaseAnimCfg {

	public SoundCfg[] sounds;

}

[Serializable]
public class SoundCfg {
	/// <summary>
	/// The sound to play, with a delay. The time point defaults to None.
	/// </summary>
	public string name;
	public float delay;
	public EffectTimePoint timePoint = EffectTimePoint.None;
}

[Serializable]
public class AttackCfg
{
	public string name;

	public AttackDirection direction;

	public AttackCircle animation;

	[Serializable]
	public class AttackCircle
	{
		/// <summary>
		/// 前摇(tell)
		/// </summary>
		public AnimationClip tell;

		/// <summary>
		/// 挥刀(pre)
		/// </summary>
		public AnimationClip pre;

		/// <summary>
		/// 收刀(post)
		/// </summary>
		public AnimationClip post;

		/// <summary>
		/// 回复(recover)
		/// </summary>
		public AnimationClip recover;

		public SoundCfg[] sounds;
	}
}

[Serializable]
public class BeHitCfg : BaseAnimCfg
{
	public AttackDirection direction;
}

[Serializable]
public class BeHitCfgs
{
	public BeHitCfg[] cfgs;

	public SoundCfg[] sounds;

	/// <summary>
	/// Looks up the exact direction first, then falls back to the default direction, which is N
	/// unless given. The result is null if neither is found.
	/// </summary>
	public BeHitCfg GetBeHitCfg(AttackDirection direction, AttackDirection defaultDirection = AttackDirection.N)
	{
		BeHitCfg beHitCfg = GetBeHitCfgDirect(direction);
		// Skipping the second search when the direction already equals the default avoids a
		// repeated lookup.
		if ((beHitCfg == null) && (direction != defaultDirection))
		{
			beHitCfg = GetBeHitCfgDirect(defaultDirection);
		}
		return beHitCfg;
	}

	private BeHitCfg GetBeHitCfgDirect(AttackDirection direction)
	{
		// The cfgs array must not be null; the first entry with a matching direction wins.
		foreach (BeHitCfg cfg in this.cfgs)
		{
			if (cfg.direction == direction)
			{
				return cfg;
			}
		}
		return null;
	}
}

[Serializable]
public class BlockCfg
{
	/// <summary>
	/// 准备格挡。
	/// </summary>
	public AnimationClip prepare;

	/// <summary>
	/// 格挡状态(在这里根据伤害输出进行数值扣除血量)。
	/// </summary>
	public AnimationClip idle;

	/// <summary>
	/// 格挡动作结束(收剑)。
	/// </summary>
	public AnimationClip recover;

	/// <summary>
	/// 格挡成功并被反击的后仰动作。
	/// </summary>
	public BeHitCfgs success;
}

[Serializable]
public class ConnectCfg : BaseAnimCfg
{
	public int beginPose;

	public int endPose;
}

[Serializable]
public class StageTransactionCfg
{
	/// <summary>
	/// 转场场景动作的名称
	/// </summary>
	public string name;

	/// <summary>
	/// 转场场景类型。
	/// 决定了进入战斗、普通攻击、退出战斗三个不同的转场。
	/// </summary>
	public int stageKind;

	/// <summary>
	/// 场景动作
	/// </summary>
	public AnimationClip stage;

	/// <summary>
	/// 自动攻击
	/// </summary>
	public AnimationClip fix;

	/// <summary>
	/// 必杀
	/// </summary>
	public AnimationClip fix_g;

	/// <summary>
	/// 转场音效
	/// </summary>
	public SoundCfg[] sounds;

	/// <summary>
	/// 主角向后转身
	/// </summary>
	public AnimationClip turn;

	/// <summary>
	/// 主角向前移动
	/// </summary>
	public AnimationClip move;

	/// <summary>
	/// 主角播放转身动作（首先后转）的开始关键帧（假设从 turn - move 开始播放）
	/// </summary>
	public float playerBeginTurnTime;

	/// <summary>
	/// 主角播放转身动作的结束关键帧
	/// </summary>
	public float playerEndTurnTime;

	/// <summary>
	/// 主角向前冲刺的 Animation 下的开始时间关键帧（假设从 turn - move 开始播放）
	/// </summary>
	public float playerBeginMoveTime;

	/// <summary>
	/// 主角向前冲刺所消耗的时间（希望其和怪物的 spellPre 同样长度）
	/// </summary>
	public float playerMoveDuration;

	/// <summary>
	/// 主角向前冲刺所消耗的时间（希望其和怪物的 spellPre 同样长度）
	/// </summary>
	public float playerMoveDuration_g;

	/// <summary>
	/// 怪物对主角的相对坐标(x 与 z)
	/// </summary>
	public float opponentStageDx;
	public float opponentStageDz;

	public bool isClockwiseRotate;
}
