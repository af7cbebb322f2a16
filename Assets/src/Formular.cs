//=============================================================
/// Formular.cs
/// Key calculation formular 
//=============================================================
using UnityEngine;

/// <summary>
/// Stateless collection of game formulas for cost, DPS, damage, hp, drops, revive time and skill
/// curves. Each one reads tuning constants by key from ChaosModule.commonParamCfg and current buffs
/// from BuffVars, so ChaosModule.OnLoad must have run first. Results that can overflow pass through
/// ClampWithMax, which turns infinity into double.MaxValue.
/// </summary>
public class Formular
{
    public Formular()
    {
    }

    #region 英雄相关

    /// <summary>
    // Calculate Hero upgrade total cost
    // If levelFrom >= LevelTo, retun 0,
    // Otherwise, calculate the sum of sequence from levelFrom+1 to levelTo
    /// </summary>
    public static double CalculateHeroLevelUpCost(int levelFrom, int levelTo, int evolveLevel,
		double heroBaseCost, double heroUpgradeCostBase, double buff_skillTree_ReduceGMCost)
    {
        if (levelFrom >= levelTo) return 0.0f;

		double sum = 0.0f;
        int i = levelFrom + 1;
        // Sums the geometric series base^levelFrom up to base^(levelTo-1), one term per level
        // gained, by multiplying a running term instead of calling Power at each step. For
        // example, going from 2 to 4 with base 1.1 starts at 1.1^2 = 1.21, then adds 1.331, giving
        // 2.541.
        double temp = Power(heroUpgradeCostBase, i-1);
		for (; i <= levelTo; i++) 
		{	
			sum += temp;
			temp *= heroUpgradeCostBase;
		}
		
        //Calculate the total cost according the evolve level
        double heroEvolveBase = ChaosModule.commonParamCfg.GetFloat("GMEvolveCostMultiplier");
        double costMultiplierEvolve = Power(heroEvolveBase, evolveLevel);
		// A reduction value of 20 (percent) gives a factor of 0.8.
		double buff_skillTree_ReduceCost = 1.0f - DoublePercentToDouble(buff_skillTree_ReduceGMCost);
		
		double heroUpdateCost = heroBaseCost * sum * costMultiplierEvolve * buff_skillTree_ReduceCost;
        // An infinite result from a huge series becomes double.MaxValue before it is rounded up to
        // a whole cost.
        heroUpdateCost = ClampWithMax(heroUpdateCost);

		return Ceil(heroUpdateCost);
    }
	
	/// <summary>
	/// Computes the extra DPS gained by levelling a hero from levelFrom to levelTo. It uses the
	/// same geometric series as the cost, but with the DPS base, and then scales the result by
	/// evolve level, buffs, chips and friends.
	/// </summary>
	public static double CalculateHeroDPSAdded(int levelFrom, int levelTo, int evolveLevel, double heroBaseDPS,
        double heroUpgradeDPSBase, double buff_genetic_ThisGMDamage, double buff_skillTree_AddGMDPS)
	{
        if (levelFrom >= levelTo) return 0.0f;

        double sum = 0.0f;
        int i = levelFrom + 1;
        double temp = Power(heroUpgradeDPSBase, i - 1);
        for (; i <= levelTo; i++)
        {
            sum += temp;
            temp *= heroUpgradeDPSBase;
        }

		double heroEvolveBase = ChaosModule.commonParamCfg.GetFloat("GMEvolveDPSMultiplier");
        double multiplierEvolveDPS = Power(heroEvolveBase, evolveLevel);
		
		double buff_genetic_ThisGMDamage_Percent = DoublePercentToDouble(buff_genetic_ThisGMDamage);
		double buff_genetic_AllGMDamage_Percent = DoublePercentToDouble(BuffVars.Genetic_AllGMDamage);
		double buff_special_AllGMDPSDamage_Percent = DoublePercentToDouble(BuffVars.Special_AllGMDPSDamage);
		double buff_skillTree_AddGMDPS_Percent = DoublePercentToDouble(buff_skillTree_AddGMDPS);
		double buff_skillTree_AddAllGMDPS_Percent = DoublePercentToDouble(BuffVars.SkillTree_AddAllGMDPS);
		double buff_mission_BonusDPSPercent_Percent = DoublePercentToDouble(BuffVars.Mission_BonusDPSPercent);
        double buff_evolve_AllDPSDamage_Percent = DoublePercentToDouble(BuffVars.Evolve_AllDPSDamage);

		// The player monster's allDamageBonus is an integer percent used as a direct factor, not
		// as 1 + percent. A value of 100 leaves DPS unchanged and 120 adds 20%.
		AniformCfg.AniformPrototype monster = PlayerDataMgr.Instance.PlayerMonster.monsterCfg;
		double monster_AllDamageBonus = IntPercentToDouble(monster.allDamageBonus);

        double multiplierBuffs = (1.0 + buff_genetic_ThisGMDamage_Percent)
			* (1.0 + buff_genetic_AllGMDamage_Percent)
			* (1.0 + buff_special_AllGMDPSDamage_Percent)
			* (1.0 + buff_skillTree_AddGMDPS_Percent)
			* (1.0 + buff_skillTree_AddAllGMDPS_Percent)
			* (1.0 + buff_mission_BonusDPSPercent_Percent)
            * (1.0 + buff_evolve_AllDPSDamage_Percent)
			* monster_AllDamageBonus;
		
		// Shop DPS is applied as a direct factor only when it is positive, so an unset value of 0
		// does not zero the result.
		if(BuffVars.Shop_BonusDPS > 0)
		{
			double buff_shop_BonusDPS_Percent = DoublePercentToDouble(BuffVars.Shop_BonusDPS);
			multiplierBuffs *= buff_shop_BonusDPS_Percent;
		}
		
		// chips
		double chipsBonus = CalculateTotalEarnedChipsDPSBonus();
		if(chipsBonus > 0)
		{
			multiplierBuffs *= (1.0 + chipsBonus);
		}
		
		double result = heroBaseDPS * sum * multiplierEvolveDPS * multiplierBuffs;
        // GetFriendBonus returns the extra fraction, so adding 1 turns it into a multiplier. With
        // no active friends and a nonzero FriendBonusMultiplier, this multiplier is 1.
        result *= GetFriendBonus(PlayerDataMgr.Instance.activeFriendCount) + 1;
        result = ClampWithMax(result);
		
		return result;
	}
	
	/// <summary>
	/// Computes the cost of the single level after skillUnlockLevel, that is, heroBaseCost times
	/// base^skillUnlockLevel with the evolve and reduction factors applied. The result is scaled by
	/// GMSkillUnlockBase and rounded up.
	/// </summary>
	public static double CalculateHeroSkillUnlockCost(int skillUnlockLevel, int heroEvolveLevel, double heroBaseCost,
        double heroUpgradeCostBase, double buff_ReduceGMCost)
	{
        double nextLevelCost = CalculateHeroLevelUpCost(skillUnlockLevel, skillUnlockLevel + 1, heroEvolveLevel,
            heroBaseCost, heroUpgradeCostBase, buff_ReduceGMCost);
		double p = ChaosModule.commonParamCfg.GetFloat("GMSkillUnlockBase");
		double value = nextLevelCost * p;        
        value = ClampWithMax(value);
		return Ceil(value);      
	}

    #endregion

    #region 英雄阵亡相关

    /// <summary>
    /// Revive seconds grow with the larger of hero level and stage, clamped to between one hour and
    /// one day before the skill tree reduction. For example, level 500, stage 300 and multiplier 10
    /// give 5000 seconds, and a reduction of 20 brings that down to 4000.
    /// </summary>
    public static int CalculateHeroReviveTime(int heroLevel, int stage)
    {
        float multiplier = ChaosModule.commonParamCfg.GetFloat("GMReviveTimeMultiplier");
        int baseSeconds = (int)(Mathf.Max(heroLevel, stage) * multiplier);
        baseSeconds = Mathf.Clamp(baseSeconds, 3600, 86400);
		
		double skillTree_ReduceReviveTimePercentage = DoublePercentToDouble(
			BuffVars.SkillTree_ReduceGMReviveTime);
		double result = baseSeconds * (1.0f - skillTree_ReduceReviveTimePercentage);
        result = ClampWithMax(result);
        return (int)result;
    }

    /// <summary>
    /// Charges a cost per remaining hour of revive time, truncated toward zero. For example, 5400
    /// seconds with a multiplier of 2 gives a cost of 3.
    /// </summary>
    public static int CalculateHeroReviveCost(int reviveRemainedTime)
    {
        float multiplier = ChaosModule.commonParamCfg.GetFloat("GMReviveCostMultiplier");
        int cost = (int)(reviveRemainedTime * multiplier / 3600);
        return cost;
    }
    #endregion

    #region monster hp/damage/creditdrop
    
    /// <summary>
    /// Hp grows by a factor of HPBase1 per stage up to AniformHPLevelOff and by HPBase2 per stage
    /// beyond it. For example, an offset of 8 at stage 10 gives HPBase1^8 * HPBase2^2 *
    /// AniformHPMultiplier. Below the offset, the second power is 1.
    /// </summary>
    public static double CalculateBaseHp(int stage)
	{
        float hpBase1 = ChaosModule.commonParamCfg.GetFloat("HPBase1");
        float hpLevelOff = ChaosModule.commonParamCfg.GetFloat("AniformHPLevelOff");
        float hpBase2 = ChaosModule.commonParamCfg.GetFloat("HPBase2");
        float multiplier = ChaosModule.commonParamCfg.GetFloat("AniformHPMultiplier");
        double result = Power(hpBase1, Mathf.Min(stage, hpLevelOff)) * Power(hpBase2, Mathf.Max(stage - hpLevelOff, 0)) * multiplier;
		return result;
	}
	
	// stage, AniformType and AniformCfg are all known.
	public static double CalculateOpponentHp(int stage, AniformType monsterType)
	{
        // Chests scale base hp by the fixed HPMultiplier4, while every other type uses a per-stage
        // multiplier from enemyHpCfg.
        float chestHpMultiplier = ChaosModule.commonParamCfg.GetFloat("HPMultiplier4");
		double baseHp = CalculateBaseHp(stage);
		
		double result = 0;
		if(monsterType == AniformType.EnemyChest)
		{
            result = chestHpMultiplier * baseHp;
		}
		else
		{
            result = ChaosModule.enemyHpCfg.GetAniformHpMuti(stage, monsterType) * baseHp;
        }

        // Positive infinity compares greater than double.MaxValue, so this check catches overflow
        // before the value is rounded up.
        if (result > double.MaxValue)
        {
            result = double.MaxValue;
        }
		return Ceil(result);
	}
	
	// max damage of heros
	public static double 	CalculateActiveDamage(int monsterLevel)
	{
		// Tap damage starts from the player monster's level as level * TapDamageMultiplier^level,
		// plus a share of DPS. That sum is multiplied by the percent buffs, monster bonuses and
		// friend bonus, and then the flat mission bonus and the evolve extra are added.
		double multiplier = ChaosModule.commonParamCfg.GetFloat("TapDamageMultiplier");
		double levelDamage = monsterLevel * Power(multiplier, monsterLevel);

		double gun_totalDPS = HeroModule.Instance.GetHeroTotalDPS();

        double genetic_BonusTapdDamageFromDPSPercent = DoublePercentToDouble(BuffVars.Genetic_BonusTapDamageFromDPS);
		double genetic_BonusTapdDamagePassivePercent = DoublePercentToDouble(BuffVars.Genetic_BonusTapdDamagePassive);
        double genetic_EvloveDamage_Percent = DoublePercentToDouble(BuffVars.Genetic_EvloveDamage);
		double special_BonusTapdamageActivePercent = DoublePercentToDouble(BuffVars.Special_BonusTapdamageActive);
		double skillTree_AddTapDamagePercent = DoublePercentToDouble(BuffVars.SkillTree_AddTapDamage);
		
        double buff_mission_BonusDPSPercent_Percent = DoublePercentToDouble(BuffVars.Mission_BonusDPSPercent);
        double buff_evolve_AllDPSDamage_Percent = DoublePercentToDouble(BuffVars.Evolve_AllDPSDamage);

        double multiplierEvolve = GetEvolveMultiplier();
        double result = (levelDamage 
            + gun_totalDPS * genetic_BonusTapdDamageFromDPSPercent) 
			* (1.0 + genetic_BonusTapdDamagePassivePercent)
            * (1.0 + genetic_EvloveDamage_Percent)
			* (1.0 + special_BonusTapdamageActivePercent)
			* (1.0 + skillTree_AddTapDamagePercent)
			* (1.0 + buff_mission_BonusDPSPercent_Percent)
            * (1.0 + buff_evolve_AllDPSDamage_Percent);
		
		AniformCfg.AniformPrototype monster = PlayerDataMgr.Instance.PlayerMonster.monsterCfg;
        // These two are divided as floats, unlike allDamageBonus in CalculateHeroDPSAdded. Both
        // act as direct factors, so 100 means unchanged.
        float tapdamageBonus = monster.tapDamageBonus / 100f;
        float allDamageBonus = monster.allDamageBonus / 100f;
        result *= tapdamageBonus;
        result *= allDamageBonus;
		
        result *= GetFriendBonus(PlayerDataMgr.Instance.activeFriendCount) + 1;

		// Mission bonus.
		result += BuffVars.Mission_BonusDPS;
        // Evolve adds levelDamage times (EvolveMultiplier - 1), floored at 0, after the
        // multipliers. A multiplier of 1.5 adds half of the raw level damage, while 1 or less adds
        // nothing.
        result += levelDamage * System.Math.Max(multiplierEvolve - 1, 0);

        result = ClampWithMax(result);
		return result;
	}

	private static double GetEvolveMultiplier()
	{
        int evolveLevel = PlayerDataMgr.Instance.EvolveLevel;
        // The key is built from the evolve level, so level 2 reads EvolveMultiplier2. Each
        // reachable level needs its own entry in the table.
        string key = "EvolveMultiplier" + evolveLevel;
        double multiplierEvolve = ChaosModule.commonParamCfg.GetFloat(key);
        return multiplierEvolve;
    }

    public static double CalculateActiveDamage(int levelFrom, int levelTo)
	{
        // Returns the damage gained between two levels, using the current buffs for both ends.
        double d = CalculateActiveDamage(levelTo) - CalculateActiveDamage(levelFrom);
        d = ClampWithMax(d);
		return d;
	}

    /// <summary>
    // Caculate the per upgrade cost of the player monster (determine the dps of the player)
    /// </summary>
    public static double AniformLevelUpPrice(int level)
	{
        // Price is min(TapCostSlowDownLevel, PlayerCostOffset + level) * PlayerUpgradeBase^level,
        // so the linear part stops growing at the cap. For example, offset 5, level 3 and a cap of
        // 100 give 8 * base^3. skillTreeFactor is 0, so its factor is 1.
        float tapCostSlowDownLevel = ChaosModule.commonParamCfg.GetFloat("TapCostSlowDownLevel");
        float tapPriceMultiplier = ChaosModule.commonParamCfg.GetFloat("PlayerUpgradeBase");
        float levelOffset = ChaosModule.commonParamCfg.GetFloat("PlayerCostOffset");
        double skillTreeFactor = 0;
		
        double price = Min(tapCostSlowDownLevel, levelOffset + level) * Power(tapPriceMultiplier, level) * (1 + skillTreeFactor);
        price = ClampWithMax(price);
		return price;
	}

    // determine the drop of soft currency 
    public static double SoftCurrencyDrop(int stage, AniformType monsterType)
    {
        float regularMultiplier = ChaosModule.commonParamCfg.GetFloat("BaseSoftCurrencyMultiplier1");
        float bossMultiplier = ChaosModule.commonParamCfg.GetFloat("BaseSoftCurrencyMultiplier2");
        float championMultiplier = ChaosModule.commonParamCfg.GetFloat("BaseSoftCurrencyMultiplier3");
        float chestMultiplier = ChaosModule.commonParamCfg.GetFloat("BaseSoftCurrencyMultiplier4");
        double baseSoftCurrency = CalculateStageBaseSoftCurrency(stage);

        double result = 0;

        // The monster drop fields are integer percents turned into direct factors, so 100 means
        // unchanged.
        var monster = PlayerDataMgr.Instance.PlayerMonster.monsterCfg;
        float highValueOppnentDropMultiplier = monster.creditDropFromHighValueOpponent / 100f;
        float regularOppnentDropMultiplier = monster.creditDropFromRegularOpponent / 100f;
        double heroBonusRegular = 1;
        double heroBonusHighvalue = 1;

        // Regular opponents stack the genetic and skill tree opponent buffs. Bosses and champions
        // share the boss credit buff, and chests stack the chest and high value buffs. Any other
        // type leaves the result at 0.
        switch (monsterType)
        {
            case AniformType.EnemyCommon:
                heroBonusRegular = (1 + DoublePercentToDouble(BuffVars.Genetic_RegularCreditDrop));
                heroBonusHighvalue = (1 + DoublePercentToDouble(BuffVars.SkillTree_AddOpponentCredits));
                result = baseSoftCurrency * regularMultiplier * regularOppnentDropMultiplier * heroBonusRegular * heroBonusHighvalue;
                break;
            case AniformType.EnemyBoss:
                heroBonusRegular = (1 + DoublePercentToDouble(BuffVars.SkillTree_AddBossCredits));
                result = baseSoftCurrency * bossMultiplier * heroBonusRegular;
                break;
            case AniformType.EnemyChampion:
                heroBonusRegular = (1 + DoublePercentToDouble(BuffVars.SkillTree_AddBossCredits));
                result = baseSoftCurrency * championMultiplier * heroBonusRegular;
                break;
            case AniformType.EnemyChest:
                heroBonusRegular = (1 + DoublePercentToDouble(BuffVars.Genetic_ChestCreditDrop));
                heroBonusHighvalue = (1 + DoublePercentToDouble(BuffVars.SkillTree_AddHighValueCredits));
                result = baseSoftCurrency * chestMultiplier * highValueOppnentDropMultiplier * heroBonusRegular * heroBonusHighvalue;
                break;
        }
        return Ceil(result);
    }

    /// <summary>
    /// The idle drop uses only the regular multiplier, with no buffs or monster drop factors.
    /// </summary>
    public static double SoftCurrencyIdleDrop(int stage)
    {
        double result = 0;
        double baseSoftCurrency = CalculateStageBaseSoftCurrency(stage);
        float regularMultiplier = ChaosModule.commonParamCfg.GetFloat("BaseSoftCurrencyMultiplier1");

        result = baseSoftCurrency * regularMultiplier;

        return Ceil(result);
    }

    public static double CalculateStageBaseSoftCurrency(int stage)
    {
        float base0 = ChaosModule.commonParamCfg.GetFloat("SoftCurrencyMultiplier");
        float softCurrencySlope = ChaosModule.commonParamCfg.GetFloat("SoftCurrencySlope");
        double baseHp = CalculateBaseHp(stage);
		// The per-stage slope stops adding after stage 150, so stage 200 uses the same linear term
		// as stage 150 while baseHp keeps growing.
		double baseSoftCurrency = baseHp * (base0 + softCurrencySlope * Min(stage, 150));
        baseSoftCurrency = ClampWithMax(baseSoftCurrency);
		return baseSoftCurrency;
	}

	public static double TapGoldDrop(int stage, AniformType monsterType)
    {
		double baseSoftCurrency = CalculateStageBaseSoftCurrency(stage);
		double baseGoldDropFactor = baseSoftCurrency;
        // Tap gold buffs are direct factors applied only when positive, so an unset buff leaves
        // the drop at the stage base. When both are set, they multiply.
        if(BuffVars.Special_TapGold > 0)
		{
            double goldDropPercent = DoublePercentToDouble(BuffVars.Special_TapGold);
            baseGoldDropFactor *= goldDropPercent;
		}
		
		if(BuffVars.Shop_TapGold > 0)
		{
            double goldDropPercent = DoublePercentToDouble(BuffVars.Shop_TapGold);
            baseGoldDropFactor *= goldDropPercent;
		}

        baseGoldDropFactor = ClampWithMax(baseGoldDropFactor);
		return Ceil(baseGoldDropFactor);
    }
	#endregion

    #region 好友相关

    /// <summary>
    /// 获取好友加成
    /// </summary>
    public static float GetFriendBonus(int activeFriendCount)
    {
        // The bonus is max - max*mult/(add*count + mult), rising from 0 at zero friends toward
        // FriendMaxBonus. For example, with max 1, mult 1 and add 1, one friend gives 1 - 1/2 =
        // 0.5 and three friends give 0.75.
        float friendMaxBonus =  ChaosModule.commonParamCfg.GetFloat("FriendMaxBonus");
        float friendBonusAddMultiplier = ChaosModule.commonParamCfg.GetFloat("FriendBonusAddMultiplier");
        float friendBonusMultiplier = ChaosModule.commonParamCfg.GetFloat("FriendBonusMultiplier");
        int friendCount = activeFriendCount;

        float friendBonusBase = friendMaxBonus * friendBonusMultiplier;
        float friendBonus = friendMaxBonus - friendBonusBase / (friendBonusAddMultiplier * friendCount + friendBonusMultiplier);
        // Floors the bonus at 0 in case the table values drive it negative.
        if (friendBonus < 0.0f)
        {
            friendBonus = 0.0f;
        }
        return friendBonus;
    }

    #endregion

    // Calculate DPS boost from skill tree!
    public static double CalculateSkillTreeCostDPSBonus()
    {
        // Linear in the total skill tree cost reported by SkillTreeMgr.
        double factor = ChaosModule.commonParamCfg.GetFloat("SkillTreeCostDPSBonus");
        double totalCost = SkillTreeModule.Instance.SkillTreeMgr.CalculateSkillTreesTotalCost();
        double result = totalCost * factor;
        result = ClampWithMax(result);
        return result;
    }

    public static double CalculateTotalEarnedChipsDPSBonus()
    {
        // Feeds the player's totalEarnedChips through CalculateChipsDPSBonus. The result is a
        // fraction that CalculateHeroDPSAdded adds to 1.
        double chips = PlayerDataMgr.Instance.totalEarnedChips;
        double bonus = CalculateChipsDPSBonus(chips);
        bonus = ClampWithMax(bonus);
        return bonus;
    }

    public static double CalculateChipsDPSBonus(double chips)
    {
        // Shares the SkillTreeCostDPSBonus key with CalculateSkillTreeCostDPSBonus, so changing
        // that value moves both bonuses.
        double factor = ChaosModule.commonParamCfg.GetFloat("SkillTreeCostDPSBonus");
        double result = factor * chips;
        result = ClampWithMax(result);
        return result;
    }

    // culculate skill formula
    public static double CalculateSkillVFormula(Skill.VFormulaType formulaType, int skillLevel, float vA, float vB, float vC)
    {
        // Type A is linear in skill level, and type B is the power curve vA * level^vC + vB. Any
        // other type yields 0.
        double res = 0.0f;
        switch (formulaType)
        {
            case Skill.VFormulaType.A:
                res = vA * skillLevel + vB;
                break;
            case Skill.VFormulaType.B:
                res = vA * Power(skillLevel, vC) + vB;
                break;
            default:
                break;
        }
        return res;
    }

    public static double CalculateSkillCFormula(Skill.CFormulaType formulaType, int skillLevel, float pA, float pB, float pC)
    {
        double res = 0.0f;
        // L computes pA/pB * (1 - e^(level*pB)) + pC, M computes pA * (level + pC)^pB, and H
        // computes pA * pB^(level - 1) + pC. Any other type gives 0.
        switch (formulaType)
        {
            case Skill.CFormulaType.L:
                res = pA / pB * (1 - System.Math.Exp(skillLevel * pB)) + pC;
                break;
            case Skill.CFormulaType.M:
                res = pA * Power((skillLevel + pC), pB);
                break;
            case Skill.CFormulaType.H:
                res = pA * Power(pB, skillLevel - 1) + pC;
                break;
            default:
                break;
        }

        // System.Math.Round rounds midpoints to even, so 2.5 becomes 2 and 3.5 becomes 4.
        res = System.Math.Round(res);
        return res;
    }

    #region 数学工具等
    public static double Power(double f, double p)
    {
        return System.Math.Pow(f, p);
    }

    /// <summary>
    /// integer to float division
    /// </summary>
    public static float IntPercentToFloat(int percent)
    {
        float result = percent / 100f;
        return result;
    }
    
    public static double IntPercentToDouble(int percent)
    {
        double result = percent / 100.0D;
        return result;
    }

    /// <summary>
    /// Buff values are stored as percents, so this turns 12.5 into 0.125.
    /// </summary>
    public static double DoublePercentToDouble(double percent)
    {
        double result = percent / 100.0D;
        return result;
    }
    
    /// <summary>
    /// Rounds up before the int cast, so 2.1 becomes 3 and -2.1 becomes -2.
    /// </summary>
    public static int CeilToInt(double d)
    {
        double result = System.Math.Ceiling(d);
        return (int)result;
    }

    #endregion

    #region 常用工具
	/// <summary>
	/// Get value.
	/// </summary>
	/// <returns>val value.</returns>
	/// <param name="percent">Percent.</param>
	public static int GetValueByPercent(int val, int percent) 
	{
		// Scales val by (100 + percent)% and never goes below 0. For example, 200 with 25 gives
		// 250, and any percent at or below -100 gives 0. The result is rounded to the nearest int.
		float multip = 100 + percent;
		if(multip < 0f) {
			multip = 0f;
		}
		return Mathf.RoundToInt(val * multip / 100f);
	}
    
	public static float GetValueByPercent(float val, int percent) 
	{
        float multip = 100f + percent;
		if(multip < 0f) {
			multip = 0f;
		}
        return val * multip / 100f;
	}
	
	public static double GetValueByPercent(double val, int percent) 
	{
        double multip = 100d + percent;
		if(multip < 0f) {
			multip = 0f;
		}
        return val * multip / 100d;
	}

    public static float Min(float a, float b)
    {
        return Mathf.Min(a, b);
    }

    public static double Ceil(double val)
    {
        return System.Math.Ceiling(val);
    }

    public static double Round(double val)
    {
        return System.Math.Round(val, 0);
    }

    public static double ClampWithMax(double val)
    {
        double v = val;
        // Both positive and negative infinity become double.MaxValue and an error is logged. NaN
        // and finite values pass through unchanged.
        if (double.IsInfinity(val))
        {
            CLog.LogError("double.IsInfinity, so clamp to double.MaxValue");
            v = double.MaxValue;
        }
        return v;
    }
    #endregion

    /// <summary>
    /// 50356.8936 => 50357000
    /// </summary>
    public static double RoundSecondsToMilliSeconds(double seconds)
    {
        // Rounds to whole seconds first, so the result in milliseconds is always a multiple of
        // 1000.
        double r = System.Math.Round(seconds);
        r *= 1000;
        return r;
    }

	/// <summary>
    /// According to the current level stage, calculate how many grow GMs chips you can get.
    /// </summary>
    public static int CalculateChampionDroppedDNA()
    {
        int heroLevel = ChaosModule.commonParamCfg.GetInt("DNAFromHeroLevel");
        int baselineStage = ChaosModule.commonParamCfg.GetInt("DNAFromStageBaseline");
        float dividerPower = ChaosModule.commonParamCfg.GetFloat("DNAFromStagePower");
        int divider = ChaosModule.commonParamCfg.GetInt("DNAFromStageDivider");

        // DNA is the difference of a power curve evaluated at the current stage and at five stages
        // back, with a minimum of 1. For example, baseline 80, divider 5, power 1 and stage 100
        // give 4 - 3 = 1. Stages at or below the baseline give 0 - 0, which is raised to 1.
        float stageSteps = (PlayerDataMgr.Instance.currentStage - baselineStage) / (float)divider;
        float baseFromStage = Mathf.Max(0, stageSteps);
        double dnaBaseFromStage = Power(baseFromStage, dividerPower);

        float stageSteps1 = (PlayerDataMgr.Instance.currentStage - 5 - baselineStage) / (float)divider;
        float baseFromStage1 = Mathf.Max(0, stageSteps1);
        double dnaBaseFromStage1 = Power(baseFromStage1, dividerPower);

        int totalDND = Mathf.Max(1, (int)dnaBaseFromStage - (int)dnaBaseFromStage1);
        // The skill tree bonus is truncated and added after the minimum of 1 has been applied.
        totalDND += (int)BuffVars.SkillTree_AddBossChips;
        return totalDND;
    }
}
