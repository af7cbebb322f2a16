using System;
using UnityEngine;

[Serializable]
public class VictoryCfg
{
	public string name;

	/// <summary>
	/// 准备过程。
	/// </summary>
	public AnimationClip prepare;

	/// <summary>
	/// 胜利动作。
	/// </summary>
	public AnimationClip idle;

	public SoundCfg[] sounds;
}

[Serializable]
public class DefeatedCfg
{
	public string name;

	/// <summary>
	/// 准备过程。
	/// </summary>
	public AnimationClip prepare;

	/// <summary>
	/// 失败动作。
	/// </summary>
	public AnimationClip idle;

	public SoundCfg[] sounds;
}

[Serializable]
public class RevivingCfg
{
	public string name;

	/// <summary>
	/// 复活。
	/// </summary>
	public AnimationClip reviving;

	public SoundCfg[] sounds;
}

[Serializable]
public class EnterFightCfg
{
	public string name;

	/// <summary>
	/// 进入战斗。
	/// </summary>
	public AnimationClip enter;

	public SoundCfg[] sounds;
}

[Serializable]
public class LeaveFightCfg
{
	public string name;

	/// <summary>
	/// 离开战斗。
	/// </summary>
	public AnimationClip leave;

	public SoundCfg[] sounds;
}
