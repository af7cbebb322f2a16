using System;

/// <summary>
/// One node of a skill tree, built by SkillTree from its skilltree_cfg row and its requirement row.
/// A node is locked, unlocked (level 0, can be bought) or active (level 1 and above).
/// </summary>
public class Skill
{
    /// <summary>
    /// Saved as an int (SkillTree.Data "category"): keep the values.
    /// </summary>
    public enum Category
    {
        Invalid = 0,
        Progression = 1,
        Specials = 2,
        Credits = 3,
        Genetics = 4,
    }

    /// <summary>
    /// Each type adds to the BuffVars.SkillTree_* value of the same name, except the last five:
    /// ReduceGMCost and AddGMDPS go to one hero, and the Sp ones to one special of the aniform.
    /// </summary>
    public enum EffectType
    {
        Invalid = 0,
        PrestigeStartLevel,
        AddPrestigeChips,
        AddBossChips,
        ReduceOpponentsNumber,
        AddBossTime,
        PrestigeStartCredits,
        ReduceKnockoutChance,
        AddDroneChance,
        ReduceGMReviveTime,
        PrestigeStartStage,
        AddOpponentCredits,
        AddHighValueCredits,
        AddHighValueChance,
        AddBossCredits,
        AddTapDamage,
        AddCritDamage,
        AddCritChance,
        AddAllGMDPS,
        ReduceGMCost,
        AddGMDPS,
        ReduceSpCD,
        AddSpTime,
        AddSpPower,
    }

    public enum VFormulaType
    {
        Invalid = 0,
        A,
        B,
    }

    public enum CFormulaType
    {
        Invalid = 0,
        L,
        M,
        H,
    }

    /// <summary>
    /// The saved state of one node.
    /// </summary>
    public class Data
    {
        public int nodeId;
        public bool isUnlocked;
        public int level;
        public double totalCost;
    }

    public static event Action<Category, int, int, int> onSkillLevelUp;
    public static event Action<Category> onSkillTreeReset;
    public static event Action<Category, int> onSkillUnlock;

    private SkillPrototype m_prototype;
    private SkillRequirementPrototype m_requirement;
    private int m_level;
    private bool m_isUnlocked;
    private double m_totalCost;
    private double m_appliedEffectValue;

    public Skill(SkillPrototype prototype, SkillRequirementPrototype requirement)
    {
        m_prototype = prototype;
        m_requirement = requirement;
    }

    public SkillPrototype Prototype
    {
        get { return m_prototype; }
    }

    public SkillRequirementPrototype Requirement
    {
        get { return m_requirement; }
    }

    public int NodeId
    {
        get { return m_requirement.nodeId; }
    }

    public int Level
    {
        get { return m_level; }
    }

    public int NextLevel
    {
        get { return m_level + 1; }
    }

    /// <summary>
    /// The chips spent on this node since its last reset.
    /// </summary>
    public double TotalCost
    {
        get { return m_totalCost; }
        set { m_totalCost = value; }
    }

    public bool IsLocked()
    {
        return !m_isUnlocked;
    }

    public bool IsUnlocked()
    {
        return m_isUnlocked && m_level == 0;
    }

    public bool IsActive()
    {
        return m_level > 0;
    }

    public bool IsReachMaxLevel()
    {
        return m_level >= m_prototype.maxLevel;
    }

    /// <summary>
    /// Effects on the aniform's specials, which are built again for each aniform, so SkillTreeModule
    /// adds them again when the specials are made.
    /// </summary>
    public bool IsSpecific()
    {
        var effectType = m_prototype.effectType;
        return effectType == EffectType.ReduceSpCD || effectType == EffectType.AddSpTime || effectType == EffectType.AddSpPower;
    }

    public void SetLocked()
    {
        m_isUnlocked = false;
    }

    public void SetUnlocked()
    {
        m_isUnlocked = true;
    }

    /// <summary>
    /// The chips the next level costs.
    /// </summary>
    public double GetLevelUpCost()
    {
        return Formular.CalculateSkillCFormula(m_prototype.cFormulaType, NextLevel, m_prototype.pA, m_prototype.pB, m_prototype.pC);
    }

    /// <summary>
    /// Takes back the effect of the old level and adds that of the new one.
    /// </summary>
    public void LevelUp()
    {
        RemoveEffect();
        m_level++;
        AddEffect();
    }

    public void Reset()
    {
        RemoveEffect();
        m_level = 0;
        m_totalCost = 0;
        m_isUnlocked = false;
    }

    /// <summary>
    /// Adds the effect of the current level and keeps the value added, so RemoveEffect takes back
    /// exactly that amount; a hero or special that does not exist yet gets nothing.
    /// </summary>
    public void AddEffect()
    {
        double value = GetEffectValue(m_level);
        m_appliedEffectValue = ApplyEffect(value) ? value : 0;
    }

    private void RemoveEffect()
    {
        ApplyEffect(-m_appliedEffectValue);
        m_appliedEffectValue = 0;
    }

    private bool ApplyEffect(double value)
    {
        switch (m_prototype.effectType)
        {
            case EffectType.PrestigeStartLevel: BuffVars.SkillTree_PrestigeStartLevel += value; break;
            case EffectType.AddPrestigeChips: BuffVars.SkillTree_AddPrestigeChips += value; break;
            case EffectType.AddBossChips: BuffVars.SkillTree_AddBossChips += value; break;
            case EffectType.ReduceOpponentsNumber: BuffVars.SkillTree_ReduceOpponentsNumber += value; break;
            case EffectType.AddBossTime: BuffVars.SkillTree_AddBossTime += value; break;
            case EffectType.PrestigeStartCredits: BuffVars.SkillTree_PrestigeStartCredits += value; break;
            case EffectType.ReduceKnockoutChance: BuffVars.SkillTree_ReduceKnockoutChance += value; break;
            case EffectType.AddDroneChance: BuffVars.SkillTree_AddDroneChance += value; break;
            case EffectType.ReduceGMReviveTime: BuffVars.SkillTree_ReduceGMReviveTime += value; break;
            case EffectType.PrestigeStartStage: BuffVars.SkillTree_PrestigeStartStage += value; break;
            case EffectType.AddOpponentCredits: BuffVars.SkillTree_AddOpponentCredits += value; break;
            case EffectType.AddHighValueCredits: BuffVars.SkillTree_AddHighValueCredits += value; break;
            case EffectType.AddHighValueChance: BuffVars.SkillTree_AddHighValueChance += value; break;
            case EffectType.AddBossCredits: BuffVars.SkillTree_AddBossCredits += value; break;
            case EffectType.AddTapDamage: BuffVars.SkillTree_AddTapDamage += value; break;
            case EffectType.AddCritDamage: BuffVars.SkillTree_AddCritDamage += value; break;
            case EffectType.AddCritChance: BuffVars.SkillTree_AddCritChance += value; break;
            case EffectType.AddAllGMDPS: BuffVars.SkillTree_AddAllGMDPS += value; break;

            case EffectType.ReduceGMCost:
            case EffectType.AddGMDPS:
                {
                    HeroMgr heroMgr = HeroModule.Instance == null ? null : HeroModule.Instance.HeroMgr;
                    Hero hero = heroMgr == null ? null : heroMgr.GetById(m_prototype.targetId);
                    if (hero == null)
                        return false;

                    if (m_prototype.effectType == EffectType.ReduceGMCost)
                        hero.Buff_SkillTree_ReduceGMCost += value;
                    else
                        hero.Buff_SkillTree_AddGMDPS += value;
                }
                break;

            case EffectType.ReduceSpCD:
            case EffectType.AddSpTime:
            case EffectType.AddSpPower:
                {
                    AniformSpecialMgr specialMgr = AniformSpecialModule.Instance == null ? null : AniformSpecialModule.Instance.SpecialMgr;
                    AniformSpecial special = specialMgr == null ? null : specialMgr.GetById(m_prototype.targetId);
                    if (special == null)
                        return false;

                    if (m_prototype.effectType == EffectType.ReduceSpCD)
                        special.Buff_SkillTree_ReduceSpCD += value;
                    else if (m_prototype.effectType == EffectType.AddSpTime)
                        special.Buff_SkillTree_AddSpTime += value;
                    else
                        special.Buff_SkillTree_AddSpPower += value;
                }
                break;

            default:
                return false;
        }
        return true;
    }

    private double GetEffectValue(int level)
    {
        return Formular.CalculateSkillVFormula(m_prototype.vFormulaType, level, m_prototype.vA, m_prototype.vB, m_prototype.vC);
    }

    public string GetEffect()
    {
        return string.Format(m_prototype.localizedDesc, GetEffectValue(m_level));
    }

    public string GetNextLevelEffect()
    {
        return string.Format(m_prototype.localizedDesc, GetEffectValue(NextLevel));
    }

    /// <summary>
    /// Called once the level has risen by one; the first level of a node is also its unlock.
    /// </summary>
    public void NotifySkillLevelUp()
    {
        var category = m_prototype.category;
        int levelFrom = m_level - 1;

        if (levelFrom == 0 && onSkillUnlock != null)
            onSkillUnlock(category, NodeId);

        if (onSkillLevelUp != null)
            onSkillLevelUp(category, NodeId, levelFrom, m_level);
    }

    public static void NotifySkillTreeReset(Category category)
    {
        if (onSkillTreeReset != null)
            onSkillTreeReset(category);
    }

    /// <summary>
    /// Restores the saved state only; the effects are added by SkillTreeMgr.AddSkillEffects.
    /// </summary>
    public void SetData(Data data)
    {
        if (data == null)
            return;

        if (NodeId != data.nodeId)
        {
            CLog.LogError(string.Format("Skill.SetData() error. expected nodeId: {0}, actual nodeId: {1}", NodeId, data.nodeId));
            return;
        }

        m_isUnlocked = data.isUnlocked;
        m_level = data.level;
        m_totalCost = data.totalCost;
    }

    public Data ToData()
    {
        var data = new Data();

        data.nodeId = NodeId;
        data.isUnlocked = m_isUnlocked;
        data.level = m_level;
        data.totalCost = m_totalCost;

        return data;
    }
}
