/*
 * Holds one hero's runtime state: level, evolve level, appearance, life and revive time, and
 * buffs. It pairs this state with a read-only prototype and a skill tree that is rebuilt for each
 * evolve level. Level, death and skill changes go through HeroStatus, HeroMgr and FightMgr to
 * recompute damage. They are then broadcast through static events that UI and other systems
 * subscribe to. Cost and DPS figures come from Formular, using the prototype's bases, the evolve
 * level and the clamped buffs. Data/SetData/ToData convert the state to and from a save record.
 */
using FileHelpers;
using CYRERIO;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Hero
{
    HeroMgr m_heroMgr;

    HeroPrototype m_prototype;

    HeroSkillCfg m_skillCfg;
    HeroSkillTree m_skillTree;

    HeroStatus m_status;

    int m_level;
    int m_evolveLevel;

    bool m_isAppeared = false;
    bool m_isAlive = true;

    /// <summary>
    /// Absolute time in TimeUtil.CurrentTimestamp units after which a dead hero may revive; set by
    /// Die and read by CheckIsTimeToRevive.
    /// </summary>
    int m_timeToRevive = 0;

    /// <summary>
    /// Computed as the value after death minus the value before, so they are zero or negative after
    /// Die, and Revive zeroes them again.
    /// </summary>
    double m_lostHeroDPS = 0;
    double m_lostPlayerTapDamage = 0;

    /// <summary>
    /// Written only through the Buff_ properties, which pass each value through BuffVars.Clamp.
    /// </summary>
    double m_buff_genetic_ThisGMDamage = 0d;
    double m_buff_skillTree_ReduceGMCost = 0d;
    double m_buff_skillTree_AddGMDPS = 0d;

    public static event System.Action<int> onHeroAppear;
    public static event System.Action<int> onHeroUnlock;

    public static event System.Action<int, int, int> onHeroLevelUp;
    public static event System.Action<int, int> onHeroSkillUnlockBegin;
    public static event System.Action<int, int> onHeroSkillUnlock;
    public static event System.Action<int> onHeroStatusChanged;
    public static event System.Action<double> onHeroTotalDPSChanged;

    public static event System.Action<int, int> onHeroDie;
    public static event System.Action<int> onHeroRevive;
    
    public static event System.Action<int, int, int> onHeroEvolve;
    public static event System.Action onAllHerosReset;

    public static event System.Action<bool> onHeroCanUnlockOrLevelUp;

    public Hero(HeroMgr heroMgr, HeroPrototype heroPrototype, HeroSkillCfg heroSkillCfg)
    {
        m_heroMgr = heroMgr;
        m_prototype = heroPrototype;
        m_skillCfg = heroSkillCfg;

        m_status = new HeroStatus(this);

        // m_evolveLevel is still its default 0 here, so a new hero starts with the evolve-0 skill
        // tree; SetData rebuilds it if the save holds another evolve level.
        CreateSkillTree(m_evolveLevel);
    }

    void CreateSkillTree(int evolveLevel)
    {
        List<HeroSkillPrototype> skillList = m_skillCfg.Find(m_prototype.geneticId, evolveLevel);

        m_skillTree = new HeroSkillTree(this, skillList);
    }

    // data access
    
    public int HeroId {
        get { return m_prototype.geneticId; }
    }
    
    public string LocalizedName {
        get { return m_prototype.localizedName; }
    }
    
    public string LocalizedDesc {
        get { return m_prototype.localizedDesc; }
    }
    
    public string Icon {
        get { return m_prototype.icon; }
    }
    
    public double BaseDPS {
        get { return m_prototype.baseDPS; }
    }
    
    public double BaseCost {
        get { return m_prototype.baseCost; }
    }
    
    public float CooldownTime {
        get { return m_prototype.cooldownTime; }
    }
    
    public double UpgradeDPSBase {
        get { return m_prototype.upgradeDPSBase; }
    }
    
    public double UpgradeCostBase {
        get { return m_prototype.upgradeCostBase; }
    }

    // instance data access

    public HeroStatus Status {
        get { return m_status; }
    }
    
    public double DPS {
        get {
            return m_status.GetDPS();
        }
    }

    public double DPH {
        get {
            // Damage per hit is DPS times the cooldown, for example 50 DPS with a 2 second
            // cooldown gives 100.
            var result = DPS * m_prototype.cooldownTime;
            return result;
        }
    }

    public bool LevelUpOrUnlockSkill()
    {
        return m_status.DoIt();
    }

    // other instance data access
    
    public HeroMgr HeroMgr {
        get { return m_heroMgr; }
    }

    public int Level {
        get { return m_level; }
    }

    public int EvolveLevel {
        get { return m_evolveLevel; }
    }
    
    public HeroSkillTree GetSkillTree()
    {
        return m_skillTree;
    }

    // status
    
    public void Appear()
    {
        if (m_isAppeared) return;

        m_isAppeared = true;

        NotifyHeroAppear(HeroId);
    }
    
    public bool IsAppeared()
    {
        return m_isAppeared;
    }

    public bool IsUnlocked()
    {
        // Level 0 means locked; the step from 0 to 1 is the unlock, which NotifyHeroLevelUp
        // reports separately.
        if (m_level >= 1) return true;

        return false;
    }

    public bool IsAlive()
    {
        return m_isAlive;
    }

    public int TimeToRevive {
        get { return m_timeToRevive; }
    }

    public double LostHeroDPS {
        get { return m_lostHeroDPS; }
    }

    public double LostPlayerTapDamage {
        get { return m_lostPlayerTapDamage; }
    }

    public void Die()
    {
        m_isAlive = false;

        // Totals are captured before the skill effects are removed and recomputed after, so the
        // differences below measure exactly what this hero's death costs.
        int timeCurrent = TimeUtil.CurrentTimestamp;
        int reviveTimePeroid = Formular.CalculateHeroReviveTime(m_level, PlayerDataMgr.Instance.currentStage);
        m_timeToRevive = timeCurrent + reviveTimePeroid;

        var fightRuntime = FightMgr.Instance.player;
        var heroMgr = HeroMgr;

        var dpsBefore = heroMgr.TotalDPS;
        var dmgBefore = fightRuntime.ActiveDamage;

        RemoveSkillEffects();

        heroMgr.UpdateAllHeroStatus();
        FightMgr.Instance.UpdatePlayerDamage();

        m_lostHeroDPS = heroMgr.TotalDPS - dpsBefore;
        m_lostPlayerTapDamage = fightRuntime.ActiveDamage - dmgBefore;

        NotifyHeroDie(HeroId, m_timeToRevive);
    }

    public void Revive()
    {
        // m_timeToRevive is left as it was; only the alive flag, effects, totals and lost values
        // are restored.
        m_isAlive = true;

        AddSkillEffects();

        HeroMgr.UpdateAllHeroStatus();
        FightMgr.Instance.UpdatePlayerDamage();

        m_lostHeroDPS = 0;
        m_lostPlayerTapDamage = 0;

        NotifyHeroRevive(HeroId);
    }

    public bool CheckIsTimeToRevive()
    {
        if (m_isAlive) return false;

        var timeCurrent = TimeUtil.CurrentTimestamp;

        if(timeCurrent >= m_timeToRevive) return true;

        return false;
    }

    public bool IsActive()
    {
        if(IsAppeared() && IsUnlocked() && IsAlive()) return true;

        return false;
    }

    /// <summary>
    /// Sets the flag alone, with no change to skill effects, totals or events, unlike Die and
    /// Revive.
    /// </summary>
    public void SetField_IsAlive(bool isAlive)
    {
        m_isAlive = isAlive;
    }

    // level

    public void LevelUpTo(int levelTo)
    {
        // Only an upper bound is applied: a lower target is accepted, and the level-up event fires
        // even when the clamp leaves the level unchanged.
        var levelFrom = m_level;

        levelTo = ClampLevel(levelTo);

        m_level = levelTo;

        NotifyHeroLevelUp(HeroId, levelFrom, levelTo);
    }

    public void LevelUp()
    {
        LevelUpTo(m_level + 1);
    }

    public int ClampLevel(int level)
    {
        var maxLevel = CalculateMaxLevelOfEvolve(m_evolveLevel);

        if (level > maxLevel)
        {
            level = maxLevel;
        }

        return level;
    }

    public int ClampEvolveLevel(int evolveLevel)
    {
        int maxEvolveLevel = ChaosModule.commonParamCfg.GetInt("GMMaxEvolveLevel");
        if (evolveLevel > maxEvolveLevel)
        {
            evolveLevel = maxEvolveLevel;
        }

        return evolveLevel;
    }

    /// <summary>
    /// The cap grows linearly with evolve level; with an interval of 10, evolve 0 caps at 10 and
    /// evolve 2 at 30.
    /// </summary>
    public static int CalculateMaxLevelOfEvolve(int evolveLevel)
    {
        int intervalLevel = ChaosModule.commonParamCfg.GetInt("GMEvolveIntervalLevel");

        var levelMax = (evolveLevel + 1) * intervalLevel;

        return levelMax;
    }

    public bool HasReachTopLevel()
    {
        int maxEvolveLevel = ChaosModule.commonParamCfg.GetInt("GMMaxEvolveLevel");

        // Compares against the cap of the highest evolve level, so a hero stuck at its current
        // evolve cap is not yet at the top.
        if (m_level >= CalculateMaxLevelOfEvolve(maxEvolveLevel)) 
            return true;

        return false;
    }

    public bool CanUnlockOrLevelUp()
    {
        if(HasReachTopLevel()) return false;

        if(!m_status.HasEnoughMoney()) return false;

        return true;
    }

    public void Evolve()
    {
        // Effects of the old tree are removed before the tree is replaced; the new tree's effects
        // are not added here.
        m_skillTree.RemoveEffects();

        var evolveLevelFrom = m_evolveLevel;
        m_evolveLevel = ClampEvolveLevel(m_evolveLevel + 1);
        var evolveLevelTo = m_evolveLevel;
        
        // LevelUp runs after the evolve level rises, so it clamps to the new higher cap; with an
        // interval of 10, level 10 at evolve 0 becomes level 11 at evolve 1.
        LevelUp();
        
        CreateSkillTree(m_evolveLevel);

        if(onHeroEvolve != null) onHeroEvolve(HeroId, evolveLevelFrom, evolveLevelTo);
    }

    public void AddSkillEffects()
    {
        m_skillTree.AddEffects();
    }

    public void RemoveSkillEffects()
    {
        m_skillTree.RemoveEffects();
    }

    public double Buff_Genetic_ThisGMDamage
    {
        get { return m_buff_genetic_ThisGMDamage; }
        set
        {
            m_buff_genetic_ThisGMDamage = BuffVars.Clamp(value);
        }
    }

    public double Buff_SkillTree_ReduceGMCost
    {
        get { return m_buff_skillTree_ReduceGMCost; }
        set
        {
            m_buff_skillTree_ReduceGMCost = BuffVars.Clamp(value);
        }
    }

    public double Buff_SkillTree_AddGMDPS
    {
        get { return m_buff_skillTree_AddGMDPS; }
        set
        {
            m_buff_skillTree_AddGMDPS = BuffVars.Clamp(value);
        }
    }

    // about formular

    public double CalcuateUnlockCost()
    {
        return CalculateLevelUpCost(0, 1);
    }
    
    public double CalculateLevelUpCost(int levelFrom, int levelTo)
    {
        return Formular.CalculateHeroLevelUpCost(levelFrom, levelTo, EvolveLevel, BaseCost, UpgradeCostBase, Buff_SkillTree_ReduceGMCost);
    }
    
    public double CalculateSkillUnlockCost(int skillUnlockLevel)
    {
        return Formular.CalculateHeroSkillUnlockCost(skillUnlockLevel, EvolveLevel, BaseCost, UpgradeCostBase, Buff_SkillTree_ReduceGMCost);
    }
    
    public double CalculateDPS()
    {
        return CalculateDPSAdded(0, Level);
    }
    
    public double CalculateDPSAdded(int levelFrom, int levelTo)
    {
        return Formular.CalculateHeroDPSAdded(levelFrom, levelTo, EvolveLevel, BaseDPS, UpgradeDPSBase, Buff_Genetic_ThisGMDamage, Buff_SkillTree_AddGMDPS);
    }

    public int CalculateMaxLevelCanUpgradeTo(double money)
    {
        var levelMax = CalculateMaxLevelOfEvolve(m_evolveLevel);

        double levelCost = 0;
        double totalCost = 0;

        int level = levelMax;

        // Walks up from the next level, adding one step's cost at a time; with level 3, step costs
        // 10, 20, 40 and money 35, the totals reach 30 at level 5 and 70 at level 6, so the result
        // is 5.
        for (var i = Level + 1; i <= levelMax; i++)
        {
            levelCost = CalculateLevelUpCost(i - 1, i);
            totalCost = totalCost + levelCost;

            if (totalCost > money)
            {
                level = i - 1;
                break;
            }
        }

        // If no step is affordable, or the hero is already at the cap, the result is still one
        // level above the current one.
        if(level <= Level)
        {
            level = Level + 1;
        }

        return level;
    }

    public static void NotifyHeroAppear(int heroId)
    {
        if(onHeroAppear != null) onHeroAppear(heroId);
    }

    public static void NotifyHeroLevelUp(int heroId, int levelFrom, int levelTo)
    {
        // The 0 to 1 step is the unlock: it looks the hero up through HeroModule, may set the
        // player's element-unlocked flag, and raises onHeroUnlock before the ordinary level-up
        // event.
        if(levelFrom == 0 && levelTo == 1)
        {
            Hero hero = HeroModule.Instance.HeroMgr.GetById(heroId);
            if(hero.m_prototype.isUnlockElement)
                PlayerDataMgr.Instance.isElementUnlocked = true;

            if(onHeroUnlock != null) onHeroUnlock(heroId);
        }

        if(onHeroLevelUp != null) onHeroLevelUp(heroId, levelFrom, levelTo);
    }

    public static void NotifyHeroSkillUnlockBegin(int heroId, int skillId)
    {
        if(onHeroSkillUnlockBegin != null) onHeroSkillUnlockBegin(heroId, skillId);
    }

    public static void NotifyHeroSkillUnlock(int heroId, int skillId)
    {
        if(onHeroSkillUnlock != null) onHeroSkillUnlock(heroId, skillId);
    }

    public static void NotifyHeroStatusChanged(int heroId)
    {
        if(onHeroStatusChanged != null) onHeroStatusChanged(heroId);
    }

    public static void NotifyHeroTotalDPSChanged(double totalDPS)
    {
        if(onHeroTotalDPSChanged != null) onHeroTotalDPSChanged(totalDPS);
    }

    public static void NotifyHeroDie(int heroId, int timeToRevive)
    {
        if(onHeroDie != null) onHeroDie(heroId, timeToRevive);
    }

    public static void NotifyHeroRevive(int heroId)
    {
        if(onHeroRevive != null) onHeroRevive(heroId);
    }

    public static void NotifyAllHerosReset()
    {
        if(onAllHerosReset != null) onAllHerosReset();
    }

    public static void NotifyHeroCanUnlockOrLevelUp(bool able)
    {
        Debug.Log("onHeroCanUnlockOrLevelUp: " + able);
        if(onHeroCanUnlockOrLevelUp != null) onHeroCanUnlockOrLevelUp(able);
    }

    // save & load

    public class Data
    {
        public int heroId = 0;

        public int level = 0; // 等级
        public int evolveLevel = 0; // 进化等级

        public bool isAppeared = false; // 是否显示
        public bool isAlive = true; // 是否存活
        public int timeToRevive = 0; // 复活时间点

        public HeroSkillTree.Data skillTreeData = new HeroSkillTree.Data();
    }

    public void SetData(Data data)
    {
        // A null record is ignored, and a record for another hero is logged and skipped, leaving
        // this hero unchanged.
        if(data == null) return;

        if(HeroId != data.heroId)
        {
            CLog.LogError(string.Format("Hero.SetData() error. expected heroId: {0}, actual heroId: {1}", HeroId, data.heroId));
            return;
        }

        // The level is taken as saved without ClampLevel, and no events fire or skill effects
        // change here.
        m_level = data.level;

        m_isAppeared = data.isAppeared;
        m_isAlive = data.isAlive;
        m_timeToRevive = data.timeToRevive;

        // The tree is rebuilt for the saved evolve level before its data is applied, so the skill
        // data lands on the matching tree.
        if(data.evolveLevel != m_evolveLevel)
        {
            m_evolveLevel = data.evolveLevel;
            CreateSkillTree(m_evolveLevel);
        }

        m_skillTree.SetData(data.skillTreeData);
    }

    public Data ToData()
    {
        return new Data
        {
            heroId = HeroId,

            level = m_level,
            evolveLevel = m_evolveLevel,

            isAppeared = m_isAppeared,
            isAlive = m_isAlive,
            timeToRevive = m_timeToRevive,

            skillTreeData = m_skillTree.ToData(),
        };
    }
}
