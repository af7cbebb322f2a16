/*
 * Holds the four be-hit groups and the block setup of an AnimationConfiguration as a
 * ScriptableObject. LoadFrom and CopyTo move the same five references each way, so a field added
 * to one method needs adding to the other.
 */
using UnityEngine;

public class AnimationCfgDefend : AnimationCfgBase {

	public BeHitCfgs beHits;

	public BeHitCfgs beHitsCommonMove;

	public BeHitCfgs beHitsSpecialMove;

	public BeHitCfgs beHitsSpecialDown;

	public BlockCfg block;

	public override void LoadFrom(AnimationConfiguration cfg)
	{
		this.beHits = cfg.beHits;
		this.beHitsCommonMove = cfg.beHitsCommonMove;
		this.beHitsSpecialMove = cfg.beHitsSpecialMove;
		this.beHitsSpecialDown = cfg.beHitsSpecialDown;
		this.block = cfg.block;
	}

	public override void CopyTo(AnimationConfiguration cfg)
	{
		cfg.beHits = this.beHits;
		cfg.beHitsCommonMove = this.beHitsCommonMove;
		cfg.beHitsSpecialMove = this.beHitsSpecialMove;
		cfg.beHitsSpecialDown = this.beHitsSpecialDown;
		cfg.block = this.block;
	}
}
