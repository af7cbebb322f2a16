//=============================================================
/// BuffVars.cs
/// 定义了游戏中所有buff的数值
//=============================================================
using UnityEngine;

/// <summary>
/// Process-wide store of buff values, one static double per buff, grouped by the source that grants
/// it. Every member is static, so all readers, such as the formulas in Formular, see the same
/// values. Each public setter routes through Clamp, so a value written through a property is never
/// negative, but there is no upper bound. Formular reads most of these as percents and divides them
/// by 100.
/// </summary>
public class BuffVars
{
    /// <summary>
    /// Holds no state of its own; creating an instance changes nothing, since every field and
    /// method is static.
    /// </summary>
    public BuffVars()
    {
    }

    /// <summary>
    /// Zeroes every buff by calling all seven group resets. Together they cover each backing field
    /// below, so after this call every property reads 0. The groups are independent, so their order
    /// does not matter.
    /// </summary>
    public static void Reset()
    {
        ResetBuffsOfHeroSkills();
        ResetBuffsOfAniformSpecials();
        ResetBuffsOfSkillTrees();
        ResetBuffsOfShop();
        ResetBuffsOfFriends();
        ResetBuffsOfMissions();
        ResetBuffsOfEvolve();
    }

    /// <summary>
    /// Writes the backing fields directly rather than through the setters. That skips Clamp, which
    /// makes no difference here because 0 is already in range.
    /// </summary>
    public static void ResetBuffsOfHeroSkills()
    {
		m_genetic_AllGMDamage = 0;
		m_genetic_GMDamageOnBoss = 0;
		m_genetic_RegularCreditDrop = 0;
		m_genetic_ChestCreditDrop = 0;
		m_genetic_BonusTapDamageFromDPS = 0;
		m_genetic_BonusTapdDamagePassive = 0;
        m_genetic_CritChance = 0;
        m_genetic_CritDamage = 0;
        m_genetic_EvloveDamage = 0;
    }

    /// <summary>
    /// Clears the six special buffs, including Special_TapGold, which TapGoldDrop applies only
    /// while it is above 0.
    /// </summary>
    public static void ResetBuffsOfAniformSpecials()
    {
        m_special_BurstDamage = 0;
        m_special_ConstantDamage = 0;
        m_special_CriticalChanceBoost = 0;
        m_special_AllGMDPSDamage = 0;
        m_special_BonusTapdamageActive = 0;
        m_special_TapGold = 0;
    }

    /// <summary>
    /// Clears all eighteen skill tree buffs, including SkillTree_AddBossChips, which feeds the
    /// champion DNA count, and SkillTree_ReduceGMReviveTime, which shortens revive times.
    /// </summary>
    public static void ResetBuffsOfSkillTrees()
    {
        m_skillTree_PrestigeStartLevel = 0;
        m_skillTree_AddPrestigeChips = 0;
        m_skillTree_AddBossChips = 0;
        m_skillTree_ReduceOpponentsNumber = 0;
        m_skillTree_AddBossTime = 0;
        m_skillTree_PrestigeStartCredits = 0;
        m_skillTree_ReduceKnockoutChance = 0;
        m_skillTree_AddDroneChance = 0;
        m_skillTree_ReduceGMReviveTime = 0;
        m_skillTree_PrestigeStartStage = 0;
        m_skillTree_AddOpponentCredits = 0;
        m_skillTree_AddHighValueCredits = 0;
        m_skillTree_AddHighValueChance = 0;
        m_skillTree_AddBossCredits = 0;
        m_skillTree_AddTapDamage = 0;
        m_skillTree_AddCritDamage = 0;
        m_skillTree_AddCritChance = 0;
        m_skillTree_AddAllGMDPS = 0;
    }

	/// <summary>
	/// Clears both shop buffs; compare ResetBuffsOfShopForAniformPrestige, which clears only one of
	/// them.
	/// </summary>
	public static void ResetBuffsOfShop()
	{
        m_shop_TapGold = 0;
		m_shop_BonusDPS = 0;
	}

    /// <summary>
    /// Only one friends buff exists, so this reset is complete for the group.
    /// </summary>
    public static void ResetBuffsOfFriends()
    {
        m_friends_ReduceFriendsAbilityCD = 0;
    }
	
	/// <summary>
	/// Clears both mission buffs: the flat bonus added to active damage and the percent applied to
	/// hero DPS and active damage.
	/// </summary>
	public static void ResetBuffsOfMissions()
	{
		m_mission_BonusDPS = 0;
		m_mission_BonusDPSPercent = 0;
	}

    /// <summary>
    /// Clears the evolve buff, which Formular applies as a 1 + value/100 factor to hero DPS and
    /// active damage.
    /// </summary>
    public static void ResetBuffsOfEvolve()
    {
        m_evolve_AllDPSDamage = 0;
    }

    /// <summary>
    /// Partial shop reset that clears Shop_TapGold but keeps Shop_BonusDPS, so the shop DPS
    /// multiplier survives this reset while the tap gold factor does not.
    /// </summary>
    public static void ResetBuffsOfShopForAniformPrestige()
    {
        m_shop_TapGold = 0;
    }
   
    /// <summary>
    /// Every property follows this pattern: the getter returns the stored value and the setter
    /// stores Clamp(value). For example, assigning -5 stores 0, and assigning 12.5 stores 12.5,
    /// which Formular turns into a factor of 1.125 on hero DPS.
    /// </summary>
    public static double Genetic_AllGMDamage {
        get { return BuffVars.m_genetic_AllGMDamage; }
        set { BuffVars.m_genetic_AllGMDamage = Clamp(value); }
    }
    
    public static double Genetic_GMDamageOnBoss {
        get { return BuffVars.m_genetic_GMDamageOnBoss; }
        set { BuffVars.m_genetic_GMDamageOnBoss = Clamp(value); }
    }
    
    public static double Genetic_RegularCreditDrop {
        get { return BuffVars.m_genetic_RegularCreditDrop; }
        set { BuffVars.m_genetic_RegularCreditDrop = Clamp(value); }
    }
    
    public static double Genetic_ChestCreditDrop {
        get { return BuffVars.m_genetic_ChestCreditDrop; }
        set { BuffVars.m_genetic_ChestCreditDrop = Clamp(value); }
    }

    /// <summary>
    /// Sets the share of total hero DPS that is added to base tap damage. A value of 10 adds 10% of
    /// HeroModule's total DPS before the other tap factors apply.
    /// </summary>
    public static double Genetic_BonusTapDamageFromDPS {
        get { return BuffVars.m_genetic_BonusTapDamageFromDPS; }
        set { BuffVars.m_genetic_BonusTapDamageFromDPS = Clamp(value); }
    }

    /// <summary>
    /// Added to tap damage in CalculateActiveDamage as a 1 + value/100 factor, alongside the DPS
    /// share from Genetic_BonusTapDamageFromDPS.
    /// </summary>
    public static double Genetic_BonusTapdDamagePassive {
        get { return BuffVars.m_genetic_BonusTapdDamagePassive; }
        set { BuffVars.m_genetic_BonusTapdDamagePassive = Clamp(value); }
    }

    public static double Genetic_CritChance {
        get { return BuffVars.m_genetic_CritChance; }
        set { BuffVars.m_genetic_CritChance = Clamp(value); }
    }

    public static double Genetic_CritDamage {
        get { return BuffVars.m_genetic_CritDamage; }
        set { BuffVars.m_genetic_CritDamage = Clamp(value); }
    }

    public static double Genetic_EvloveDamage {
        get { return BuffVars.m_genetic_EvloveDamage; }
        set { BuffVars.m_genetic_EvloveDamage = Clamp(value); }
    }
    
    public static double Special_BurstDamage {
        get { return BuffVars.m_special_BurstDamage; }
        set { BuffVars.m_special_BurstDamage = Clamp(value); }
    }

    public static double Special_ConstantDamage {
        get { return BuffVars.m_special_ConstantDamage; }
        set { BuffVars.m_special_ConstantDamage = Clamp(value); }
    }

    public static double Special_CriticalChanceBoost {
        get { return BuffVars.m_special_CriticalChanceBoost; }
        set { BuffVars.m_special_CriticalChanceBoost = Clamp(value); }
    }

    public static double Special_AllGMDPSDamage {
        get { return BuffVars.m_special_AllGMDPSDamage; }
        set { BuffVars.m_special_AllGMDPSDamage = Clamp(value); }
    }

    public static double Special_BonusTapdamageActive {
        get { return BuffVars.m_special_BonusTapdamageActive; }
        set { BuffVars.m_special_BonusTapdamageActive = Clamp(value); }
    }

    /// <summary>
    /// TapGoldDrop uses this as a direct factor of value/100, not 1 + value/100, and only while it
    /// is above 0. A value of 150 multiplies the drop by 1.5, 50 halves it, and 0 leaves it
    /// unchanged.
    /// </summary>
    public static double Special_TapGold {
        get { return BuffVars.m_special_TapGold; }
        set { BuffVars.m_special_TapGold = Clamp(value); }
    }

	public static double SkillTree_PrestigeStartLevel {
		get { return BuffVars.m_skillTree_PrestigeStartLevel; }
		set { BuffVars.m_skillTree_PrestigeStartLevel = Clamp(value); }
	}
	
	public static double SkillTree_AddPrestigeChips {
		get { return BuffVars.m_skillTree_AddPrestigeChips; }
		set { BuffVars.m_skillTree_AddPrestigeChips = Clamp(value); }
	}
	
	/// <summary>
	/// Truncated to int and added straight to the DNA count from CalculateChampionDroppedDNA, so
	/// 2.7 adds 2.
	/// </summary>
	public static double SkillTree_AddBossChips {
		get { return BuffVars.m_skillTree_AddBossChips; }
		set { BuffVars.m_skillTree_AddBossChips = Clamp(value); }
	}
	
	public static double SkillTree_ReduceOpponentsNumber {
		get { return BuffVars.m_skillTree_ReduceOpponentsNumber; }
		set { BuffVars.m_skillTree_ReduceOpponentsNumber = Clamp(value); }
	}
	
	public static double SkillTree_AddBossTime {
		get { return BuffVars.m_skillTree_AddBossTime; }
		set { BuffVars.m_skillTree_AddBossTime = Clamp(value); }
	}
	
	public static double SkillTree_PrestigeStartCredits {
		get { return BuffVars.m_skillTree_PrestigeStartCredits; }
		set { BuffVars.m_skillTree_PrestigeStartCredits = Clamp(value); }
	}
	
	public static double SkillTree_ReduceKnockoutChance {
		get { return BuffVars.m_skillTree_ReduceKnockoutChance; }
		set { BuffVars.m_skillTree_ReduceKnockoutChance = Clamp(value); }
	}
	
	public static double SkillTree_AddDroneChance {
		get { return BuffVars.m_skillTree_AddDroneChance; }
		set { BuffVars.m_skillTree_AddDroneChance = Clamp(value); }
	}
	
	/// <summary>
	/// CalculateHeroReviveTime multiplies the revive seconds by 1 - value/100, so a value of 25
	/// turns 3600 seconds into 2700.
	/// </summary>
	public static double SkillTree_ReduceGMReviveTime {
		get { return BuffVars.m_skillTree_ReduceGMReviveTime; }
		set { BuffVars.m_skillTree_ReduceGMReviveTime = Clamp(value); }
	}
	
	public static double SkillTree_PrestigeStartStage {
		get { return BuffVars.m_skillTree_PrestigeStartStage; }
		set { BuffVars.m_skillTree_PrestigeStartStage = Clamp(value); }
	}
	
	public static double SkillTree_AddOpponentCredits {
		get { return BuffVars.m_skillTree_AddOpponentCredits; }
		set { BuffVars.m_skillTree_AddOpponentCredits = Clamp(value); }
	}
	
	public static double SkillTree_AddHighValueCredits {
		get { return BuffVars.m_skillTree_AddHighValueCredits; }
		set { BuffVars.m_skillTree_AddHighValueCredits = Clamp(value); }
	}
	
	public static double SkillTree_AddHighValueChance {
		get { return BuffVars.m_skillTree_AddHighValueChance; }
		set { BuffVars.m_skillTree_AddHighValueChance = Clamp(value); }
	}
	
	public static double SkillTree_AddBossCredits {
		get { return BuffVars.m_skillTree_AddBossCredits; }
		set { BuffVars.m_skillTree_AddBossCredits = Clamp(value); }
	}
	
	public static double SkillTree_AddTapDamage {
		get { return BuffVars.m_skillTree_AddTapDamage; }
		set { BuffVars.m_skillTree_AddTapDamage = Clamp(value); }
	}
	
	public static double SkillTree_AddCritDamage {
		get { return BuffVars.m_skillTree_AddCritDamage; }
		set { BuffVars.m_skillTree_AddCritDamage = Clamp(value); }
	}

    public static double SkillTree_AddCritChance {
        get { return BuffVars.m_skillTree_AddCritChance; }
        set { BuffVars.m_skillTree_AddCritChance = Clamp(value); }
    }
	
	public static double SkillTree_AddAllGMDPS {
		get { return BuffVars.m_skillTree_AddAllGMDPS; }
		set { BuffVars.m_skillTree_AddAllGMDPS = Clamp(value); }
	}
	
	/// <summary>
	/// Unlike the other DPS buffs, CalculateHeroDPSAdded applies this as a direct factor of
	/// value/100, and only while it is above 0. A value of 200 doubles hero DPS and 50 halves it.
	/// </summary>
	public static double Shop_BonusDPS {
		get { return BuffVars.m_shop_BonusDPS; }
		set { BuffVars.m_shop_BonusDPS = Clamp(value); }
	}
	
	/// <summary>
	/// TapGoldDrop applies this the same way as Special_TapGold and after it, so both factors
	/// multiply: 150 and 200 together give three times the base drop.
	/// </summary>
	public static double Shop_TapGold {
		get { return BuffVars.m_shop_TapGold; }
		set { BuffVars.m_shop_TapGold = Clamp(value); }
	}

    public static double Friends_ReduceFriendsAbilityCD {
        get { return BuffVars.m_friends_ReduceFriendsAbilityCD; }
        set { BuffVars.m_friends_ReduceFriendsAbilityCD = Clamp(value); }
    }

	/// <summary>
	/// This is a flat amount, not a percent. CalculateActiveDamage adds it to the damage after all
	/// multipliers have been applied.
	/// </summary>
	public static double Mission_BonusDPS {
		get { return BuffVars.m_mission_BonusDPS; }
		set { BuffVars.m_mission_BonusDPS = Clamp(value); }
	}

	/// <summary>
	/// Percent buff, applied as 1 + value/100 in both CalculateHeroDPSAdded and
	/// CalculateActiveDamage.
	/// </summary>
	public static double Mission_BonusDPSPercent {
		get { return BuffVars.m_mission_BonusDPSPercent; }
		set { BuffVars.m_mission_BonusDPSPercent = Clamp(value); }
	}

    public static double Evolve_AllDPSDamage {
        get { return BuffVars.m_evolve_AllDPSDamage; }
        set { BuffVars.m_evolve_AllDPSDamage = Clamp(value); }
    }

    /// <summary>
    /// Enforces a lower bound only: negative input becomes 0, and anything else, including
    /// int.MaxValue, is returned unchanged.
    /// </summary>
    public static int Clamp(int value)
    {
        if (value < 0)
        {
            value = 0;
        }
        return value;
    }

    /// <summary>
    /// Applies the same rule to doubles. NaN compares false with 0, so it passes through unchanged,
    /// as does positive infinity.
    /// </summary>
    public static double Clamp(double value)
    {
        if (value < 0)
        {
            value = 0f;
        }
        return value;
    }
	
	// hero buffs
	private static double m_genetic_AllGMDamage; 
	/// <summary>
	/// These private backing fields are written only by the properties and reset methods of this
	/// class. As statics they start at 0, so every buff reads 0 before any Reset call.
	/// </summary>
	private static double m_genetic_GMDamageOnBoss; 
	private static double m_genetic_RegularCreditDrop;
	private static double m_genetic_ChestCreditDrop;
	private static double m_genetic_BonusTapDamageFromDPS;
	private static double m_genetic_BonusTapdDamagePassive;
	private static double m_genetic_CritChance;
	private static double m_genetic_CritDamage;
    private static double m_genetic_EvloveDamage;

	// special
	private static double m_special_BurstDamage; 
	private static double m_special_ConstantDamage; 
	private static double m_special_CriticalChanceBoost; 
	private static double m_special_AllGMDPSDamage; 
	private static double m_special_BonusTapdamageActive; 
    private static double m_special_TapGold; 

	// skill tree buffs
	private static double m_skillTree_PrestigeStartLevel; 
	private static double m_skillTree_AddPrestigeChips; 
	private static double m_skillTree_AddBossChips; 
	private static double m_skillTree_ReduceOpponentsNumber; 
	private static double m_skillTree_AddBossTime;
	private static double m_skillTree_PrestigeStartCredits;
	private static double m_skillTree_ReduceKnockoutChance;
	private static double m_skillTree_AddDroneChance;
	private static double m_skillTree_ReduceGMReviveTime;
	private static double m_skillTree_PrestigeStartStage;
	private static double m_skillTree_AddOpponentCredits;
	private static double m_skillTree_AddHighValueCredits; 
	private static double m_skillTree_AddHighValueChance; 
	private static double m_skillTree_AddBossCredits; 
	private static double m_skillTree_AddTapDamage; 
	private static double m_skillTree_AddCritDamage; 
    private static double m_skillTree_AddCritChance; 
	private static double m_skillTree_AddAllGMDPS; 
	
	// shop buffs
	private static double m_shop_BonusDPS;
	/// <summary>
	/// Backing field for Shop_TapGold, the only shop field that ResetBuffsOfShopForAniformPrestige
	/// clears.
	/// </summary>
	private static double m_shop_TapGold; 

    // friends buffs
    private static double m_friends_ReduceFriendsAbilityCD;

	// mission buffs
	private static double m_mission_BonusDPS;
	private static double m_mission_BonusDPSPercent; 

    // evolve
    private static double m_evolve_AllDPSDamage; 
}
