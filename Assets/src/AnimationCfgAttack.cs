/*
 * ScriptableObject slice for the attacks and spells arrays, whose references it shares with an
 * AnimationConfiguration in both directions.
 */
using UnityEngine;

public class AnimationCfgAttack : AnimationCfgBase {

	public AttackCfg[] attacks;

	public SpellCfg[] spells;

	public override void LoadFrom(AnimationConfiguration cfg)
	{
		this.attacks = cfg.attacks;
		this.spells = cfg.spells;
	}

	public override void CopyTo(AnimationConfiguration cfg)
	{
		cfg.attacks = this.attacks;
		cfg.spells = this.spells;
	}
}
