/*
 * Holds seven animation arrays (arbitrary, interims, victories, defeats, revivals, fight entries
 * and fight exits) as a ScriptableObject. LoadFrom and CopyTo assign array references rather than
 * copies, so edits to array contents show on both sides; stageTransactions is not moved by this
 * slice.
 */
using UnityEngine;

public class AnimationCfgExtra : AnimationCfgBase {

	public ArbitraryCfg[] arbitrary;

	public InterimCfg[] interims;

	public VictoryCfg[] victories;

	public DefeatedCfg[] defeateds;

	public RevivingCfg[] revivings;

	public EnterFightCfg[] enterFights;

	public LeaveFightCfg[] leaveFights;

	public override void LoadFrom(AnimationConfiguration cfg)
	{
		this.arbitrary = cfg.arbitrary;
		this.interims = cfg.interims;
		this.victories = cfg.victories;
		this.defeateds = cfg.defeateds;
		this.revivings = cfg.revivings;
		this.enterFights = cfg.enterFights;
		this.leaveFights = cfg.leaveFights;
	}

	public override void CopyTo(AnimationConfiguration cfg)
	{
		cfg.arbitrary = this.arbitrary;
		cfg.interims = this.interims;
		cfg.victories = this.victories;
		cfg.defeateds = this.defeateds;
		cfg.revivings = this.revivings;
		cfg.enterFights = this.enterFights;
		cfg.leaveFights = this.leaveFights;
	}
}
