/*
 * Gathers one character's animation settings in a single object and adds lookups over them. The
 * constants name the asset slices by suffix, and the AnimationCfgBase slices fill and read the
 * public arrays through LoadFrom and CopyTo. Helpers filter arbitrary entries by tag, pick a stage
 * transition at random or by name, find a spell by name, pick a random victory, defeat, revival,
 * fight-entry, fight-exit or interim entry, and join sound names into one string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 怪物动画配置。
/// 怪物的动画表演。
/// 程序里方便检索。
/// </summary>
public class AnimationConfiguration
{
	public const string ANIM_CFG_ESSENTIAL = "_essential";
	public const string ANIM_CFG_ATTACK = "_attack";
	public const string ANIM_CFG_DEFEND = "_defend";
	public const string ANIM_CFG_EXTRA = "_extra";

	/// <summary>
	/// 我们直接把防守与特殊合并了。
	/// </summary>
	public const string ANIM_CFG_DEFEND_AND_EXTRA = "_defend";

	/// <summary>
	/// Each suffix is the slice name plus ".asset", for example "_attack" becomes "_attack.asset".
	/// </summary>
	public const string ANIM_CFG_ESSENTIAL_SUFFIX = ANIM_CFG_ESSENTIAL + ".asset";
	public const string ANIM_CFG_ATTACK_SUFFIX = ANIM_CFG_ATTACK + ".asset";
	public const string ANIM_CFG_DEFEND_SUFFIX = ANIM_CFG_DEFEND + ".asset";
	public const string ANIM_CFG_EXTRA_SUFFIX = ANIM_CFG_EXTRA + ".asset";

	public const string TAG_INTRO = "intro";

	// ================ Extra Properties ================
	public ArbitraryCfg[] arbitrary;

	// ================ Essential Properties ================
	public IdleCfg[] idles;

	public IdleCfg[] defaultIdles;

	public InterimCfg[] interims;

	// ================ Attack Properties ================
	public AttackCfg[] attacks;

	public SpellCfg[] spells;

	// ================ Defend Properties ================
	public BeHitCfgs beHits;
	public BeHitCfgs beHitsCommonMove;
	public BeHitCfgs beHitsSpecialMove;
	public BeHitCfgs beHitsSpecialDown;

	public BlockCfg block;

	public StageTransactionCfg[] stageTransactions;

	public VictoryCfg[] victories;

	public DefeatedCfg[] defeateds;

	public RevivingCfg[] revivings;

	public EnterFightCfg[] enterFights;

	public LeaveFightCfg[] leaveFights;

	// ================ 一些外观方法 ================
	public List<ArbitraryCfg> GetArbitrary(string tag)
	{
		// A null tag returns every arbitrary entry, including ones with no clip; a non-null tag
		// keeps only entries with that tag and a non-null anim. The arbitrary array must be
		// non-null in both cases.
		List<ArbitraryCfg> cfgs = new List<ArbitraryCfg>();
		if (tag == null)
		{
			cfgs.AddRange(arbitrary);
		}
		else
		{
			foreach (ArbitraryCfg c in arbitrary)
			{
				if ((c.tag == tag) && (c.anim != null))
				{
					cfgs.Add(c);
				}
			}
		}
		return cfgs;
	}

	public StageTransactionCfg SelectStageTransitionCfgRandom(int stageKind)
	{
		// Collects every transition whose stageKind matches, then picks one uniformly.
		List<StageTransactionCfg> cfgs = new List<StageTransactionCfg>();
		foreach (StageTransactionCfg stageTransition in stageTransactions)
		{
			if (stageTransition.stageKind == stageKind)
			{
				cfgs.Add(stageTransition);
			}
		}
		// Random.Range with int bounds excludes the maximum, so the index runs from 0 to Count-1;
		// at least one entry must match stageKind, otherwise cfgs[0] is read from an empty list
		// and throws.
		int index = UnityEngine.Random.Range(0, cfgs.Count);
		return cfgs[index];
	}

	public StageTransactionCfg SelectStageTransitionCfgByStageName(string stageName)
	{
		return SelectStageTransitionCfgByStageName(this.stageTransactions, stageName);
	}

	/// <summary>
	/// Returns the first entry whose name equals stageName, or null if there is none. Equals is
	/// called on each entry's name, so the names must be non-null.
	/// </summary>
	public static StageTransactionCfg SelectStageTransitionCfgByStageName(StageTransactionCfg[] stageTransactions, string stageName)
	{
		foreach (StageTransactionCfg stageTransition in stageTransactions)
		{
			if (stageTransition.name.Equals(stageName))
			{
				return stageTransition;
			}
		}
		return null;
	}

	/// <summary>
	/// Joins the names of the sounds with ';' and skips null entries and empty names; for example
	/// "a", a null entry, "" and "b" give "a;b". A null or empty array gives an empty string.
	/// </summary>
	public static string ToString(SoundCfg[] sounds)
	{
		if ((sounds == null) || (sounds.Length == 0))
		{
			return string.Empty;
		}
		StringBuilder buf = new StringBuilder();
		foreach (SoundCfg sound in sounds)
		{
			if (sound == null)
			{
				continue;
			}
			string s = sound.name;
			if (string.IsNullOrEmpty(s))
			{
				continue;
			}
			// The separator is added only once something has been written, so the result never
			// starts or ends with ';'.
			if (buf.Length > 0)
			{
				buf.Append(';');
			}
			buf.Append(s);
		}
		return buf.ToString();
	}

	public SpellCfg GetSpellCfg(string name)
	{
		// Matches on SpellCfg.Name, which falls back to the tell clip's name when name is empty;
		// the first match wins, and the result is null when nothing matches.
		foreach (SpellCfg cfg in this.spells)
		{
			if (cfg.Name == name)
			{
				return cfg;
			}
		}
		return null;
	}

	public VictoryCfg RandomVictoryCfg()
	{
		return ArrayUtil.RandomObject(victories) as VictoryCfg;
	}

	public DefeatedCfg RandomDefeatedCfg()
	{
		return ArrayUtil.RandomObject(defeateds) as DefeatedCfg;
	}

	public RevivingCfg RandomRevivingCfg()
	{
		return ArrayUtil.RandomObject(revivings) as RevivingCfg;
	}

	public EnterFightCfg RandomEnterFightCfg()
	{
		return ArrayUtil.RandomObject(enterFights) as EnterFightCfg;
	}

	public LeaveFightCfg RandomLeaveFightCfg()
	{
		return ArrayUtil.RandomObject(leaveFights) as LeaveFightCfg;
	}

	public InterimCfg RandomInterimCfg()
	{
		return ArrayUtil.RandomObject(interims) as InterimCfg;
	}
}
