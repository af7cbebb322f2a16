/*
 * Stores idles and defaultIdles as a ScriptableObject, sharing those array references with an
 * AnimationConfiguration in both directions.
 */
using UnityEngine;

public class AnimationCfgEssential : AnimationCfgBase {

	public IdleCfg[] idles;

	public IdleCfg[] defaultIdles;

	public override void LoadFrom(AnimationConfiguration cfg)
	{
		this.idles = cfg.idles;
		this.defaultIdles = cfg.defaultIdles;
	}

	public override void CopyTo(AnimationConfiguration cfg)
	{
		cfg.idles = this.idles;
		cfg.defaultIdles = this.defaultIdles;
	}
}
