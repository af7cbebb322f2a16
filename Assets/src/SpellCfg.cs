using System;
using UnityEngine;

/// <summary>
/// 被法术直接击中会有的身体轻轻晃动动作。
/// </summary>
[Serializable]
public class BeDefendedCfg : BaseAnimCfg
{
	/// <summary>
	/// 回复
	/// </summary>
	public AnimationClip recover;

	public AnimationClip animCsHit;
	public AnimationClip recoverCsHit;

	public SoundCfg[] sounds;

	/// <summary>
	/// 能在哪些状态执行这一个动作。
	/// </summary>
	public int[] beginPoses;

	/// <summary>
	/// 动作结束后恢复到哪一个状态。
	/// </summary>
	public int endPose;

	/// <summary>
	/// 检测状态起始条件。
	/// </summary>
	/// <param name="pose">发动者的状态。</param>
	/// <returns>能否发动。</returns>
	public bool CanBeginFrom(int pose)
	{
		// beginPoses must not be null, and an empty array means the action can never begin.
		return Array.Exists(beginPoses, (int c) => c == pose);
	}
}

[Serializable]
public class BeDodgedCfg
{
	public AnimationClip idle;

	public AnimationClip recover;

	/// <summary>
	/// 能在哪些状态执行这一个动作。
	/// </summary>
	public int[] beginPoses;

	/// <summary>
	/// 动作结束后恢复到哪一个状态。
	/// </summary>
	public int endPose;

	/// <summary>
	/// 检测状态起始条件。
	/// </summary>
	/// <param name="pose">调用者的状态。</param>
	/// <returns>能否发动。</returns>
	public bool CanBeginFrom(int pose)
	{
		return Array.Exists(beginPoses, (int c) => c == pose);
	}
}

[Serializable]
public class SpellCfg
{
	public string name;

	/// <summary>
	/// 引导(pre)。但有可能因为 GO 系统而无法持续太长。
	/// </summary>
	public AnimationClip tell;

	/// <summary>
	/// 回复(recover)
	/// </summary>
	public AnimationClip recover;

	public SoundCfg[] sounds;

	/// <summary>
	/// 法术动作的名称。
	/// </summary>
	public string Name
	{
		get
		{
			// Falls back to the tell clip's name, the same rule BaseAnimCfg uses for anim.
			return string.IsNullOrEmpty(name) ? (tell != null ? tell.name : null) : name;
		}
	}
}

[Serializable]
public class ArbitraryCfg : BaseAnimCfg {

	public string tag;

	public string param1;

	public string param2;

	public SoundCfg[] sounds;
}
