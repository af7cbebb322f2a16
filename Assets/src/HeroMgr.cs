/*
 * Holds one Hero per config prototype, kept in config order, and keeps their derived status and
 * the combined DPS up to date. StartListenEvents hooks many static game events, and most of them
 * just rerun Status.Calculate for every hero with the current level-up type, then send one
 * notification. A hero status change in turn makes UpdateTotalDPS re-sum the DPS of active heroes
 * and broadcast the total. Money increases drive AnalyzeShouldHeroAppear. ToData and SetData move
 * hero state to and from the nested Data class, which stores it as parallel per-field lists for
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class HeroMgr
{
    /// <summary>
    /// Passed as the hero id to NotifyHeroStatusChanged when every hero was recalculated in one
    /// pass.
    /// </summary>
    public const int ALL_HEROS = -1;

    /// <summary>
    /// Index order matches config order, and AnalyzeShouldHeroAppear depends on it because it
    /// reveals heroes by position.
    /// </summary>
    private List<Hero> m_heros = new List<Hero>();

    private HeroLevelUpType m_levelUpType;
    /// <summary>
    /// Cached sum that only UpdateTotalDPS writes; TotalDPS reads it without recomputing.
    /// </summary>
    private double m_totalDPS;

    /// <summary>
    /// Reused on every AnalyzeShouldHeroRevive call: it is cleared first, and GetRevivedHeroIds
    /// hands out this same instance.
    /// </summary>
    private List<int> m_revivedHeroIds = new List<int>();

    /// <summary>
    /// Each hero gets a back-reference to this manager and the shared skill config; list position i
    /// holds config entry i.
    /// </summary>
    public HeroMgr(HeroCfg heroCfg, HeroSkillCfg skillCfg)
    {
        var count = heroCfg.Count;
        for (int i = 0; i < count; i++)
        {
            var prototype = heroCfg.GetByIndex(i);
            var hero = new Hero(this, prototype, skillCfg);
            m_heros.Add(hero);
        }
    }

    /// <summary>
    /// Changing the level-up type recalculates every hero at once, because Calculate takes this
    /// value as input.
    /// </summary>
    public HeroLevelUpType LevelUpType
    {
        set
        {
            m_levelUpType = value;
            UpdateAllHeroStatus();
        }
        get
        {
            return m_levelUpType;
        }
    }

    /// <summary>
    /// Recalculates all heroes first and then sends a single ALL_HEROS notification instead of one
    /// per hero.
    /// </summary>
    public void UpdateAllHeroStatus()
    {
        foreach (var hero in m_heros)
        {
            hero.Status.Calculate(m_levelUpType);
        }

        Hero.NotifyHeroStatusChanged(ALL_HEROS);
    }

    /// <summary>
    /// An unknown id is ignored silently, and no notification is sent.
    /// </summary>
    public void UpdateHeroStatus(int heroId)
    {
        var hero = GetById(heroId);
        if (hero == null)
            return;

        hero.Status.Calculate(m_levelUpType);

        Hero.NotifyHeroStatusChanged(heroId);
    }

    public int GetAllHeroTotalLevel()
    {
        int totalLevel = 0;
        foreach (var hero in m_heros)
            totalLevel += hero.Level;

        return totalLevel;
    }

    /// <summary>
    /// Must be paired with StopListenEvents. The events are static, so the manager stays reachable
    /// and keeps reacting until it unsubscribes. Calling this twice adds every handler twice, so
    /// each event would then trigger two recalculations.
    /// </summary>
    public void StartListenEvents()
    {
        GameEconomic.onEconomicUpdate += HandleOnEconimicUpdate;
        Hero.onHeroLevelUp += HandleOnHeroLevelUp;
        Hero.onHeroSkillUnlock += HandleOnHeroSkillUnlock;
        Hero.onHeroStatusChanged += HandleOnHeroStatusChanged;
        AniformSpecial.onSpecialActiveBegin += HandleOnSpecialActiveBegin;
        AniformSpecial.onSpecialActiveEnd += HandleOnSpecialActiveEnd;
        DroneSpecial.onSpecialActiveBegin += HandleOnSpecialActiveBegin;
        DroneSpecial.onSpecialActiveEnd += HandleOnSpecialActiveEnd;
        Skill.onSkillLevelUp += HandleOnSkillLevelUp;
        Skill.onSkillTreeReset += HandleOnSkillTreeReset;
        Goods.onGoodsUseStatusChanged += HandleonGoodsUseStatusChanged;
        Mission.onMissionStageChanged += HandleonMissionStageChanged;
        PlayerDataMgr.onEvlove += HandleOnEvlove;
        GameEffect.onEffectBegin += HandleOnEffectBegin;
        GameEffect.onEffectEnd += HandleOnEffectEnd;
        PlayerDataMgr.onTotalEarnedChipsChanged += HandleonTotalEarnedChipsChanged;
    }


    /// <summary>
    /// Removes exactly the set added in StartListenEvents; HeroModule.DeleteHeroMgr calls this
    /// before dropping the manager.
    /// </summary>
    public void StopListenEvents()
    {
        GameEconomic.onEconomicUpdate -= HandleOnEconimicUpdate;
        Hero.onHeroLevelUp -= HandleOnHeroLevelUp;
        Hero.onHeroSkillUnlock -= HandleOnHeroSkillUnlock;
        Hero.onHeroStatusChanged -= HandleOnHeroStatusChanged;
        AniformSpecial.onSpecialActiveBegin -= HandleOnSpecialActiveBegin;
        AniformSpecial.onSpecialActiveEnd -= HandleOnSpecialActiveEnd;
        DroneSpecial.onSpecialActiveBegin -= HandleOnSpecialActiveBegin;
        DroneSpecial.onSpecialActiveEnd -= HandleOnSpecialActiveEnd;
        Skill.onSkillLevelUp -= HandleOnSkillLevelUp;
        Skill.onSkillTreeReset -= HandleOnSkillTreeReset;
        Goods.onGoodsUseStatusChanged -= HandleonGoodsUseStatusChanged;
        Mission.onMissionStageChanged -= HandleonMissionStageChanged;
        PlayerDataMgr.onEvlove -= HandleOnEvlove;
        GameEffect.onEffectBegin -= HandleOnEffectBegin;
        GameEffect.onEffectEnd -= HandleOnEffectEnd;
        PlayerDataMgr.onTotalEarnedChipsChanged -= HandleonTotalEarnedChipsChanged;
    }

    /// <summary>
    /// Only a rise in Money triggers the appearance check; drops and other economic types are
    /// ignored.
    /// </summary>
    private void HandleOnEconimicUpdate(EconomicType type, double oldValue, double currentValue)
    {
        switch (type)
        {
            case EconomicType.Money:
                {
                    if (currentValue > oldValue)
                    {
                        AnalyzeShouldHeroAppear(currentValue);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// A level-up recalculates only the hero that levelled, not the whole list.
    /// </summary>
    private void HandleOnHeroLevelUp(int heroId, int levelFrom, int levelTo)
    {
        UpdateHeroStatus(heroId);
    }

    /// <summary>
    /// Unlocking one hero's skill recalculates every hero, not only heroId.
    /// </summary>
    private void HandleOnHeroSkillUnlock(int heroId, int skillId)
    {
        UpdateAllHeroStatus();
    }

    /// <summary>
    /// Fires for a single hero and for ALL_HEROS alike, so every status update ends with a fresh
    /// total.
    /// </summary>
    private void HandleOnHeroStatusChanged(int heroId)
    {
        UpdateTotalDPS();
    }

    /// <summary>
    /// This handler and the ones below ignore their arguments and recalculate every hero.
    /// </summary>
    private void HandleOnSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime)
    {
        UpdateAllHeroStatus();
    }

    private void HandleOnSpecialActiveEnd(int specialId)
    {
        UpdateAllHeroStatus();
    }

    private void HandleOnSkillLevelUp(Skill.Category skillCategory, int skillNodeId, int levelFrom, int levelTo)
    {
        UpdateAllHeroStatus();
    }

    private void HandleOnSkillTreeReset(Skill.Category category)
    {
        UpdateAllHeroStatus();
    }

    private void HandleonGoodsUseStatusChanged()
    {
        UpdateAllHeroStatus();
    }

    private void HandleonMissionStageChanged()
    {
        UpdateAllHeroStatus();
    }

    private void HandleOnEvlove()
    {
        UpdateAllHeroStatus();
    }

    private void HandleOnEffectBegin(GameEffect effect)
    {
        UpdateAllHeroStatus();
    }

    private void HandleOnEffectEnd(GameEffect effect)
    {
        UpdateAllHeroStatus();
    }

    private void HandleonTotalEarnedChipsChanged()
    {
        UpdateAllHeroStatus();
    }  

    /// <summary>
    /// Only active heroes count. For example, active heroes at 10 and 25 DPS plus an inactive one
    /// at 100 give a total of 35. The total is broadcast even when it has not changed.
    /// </summary>
    private void UpdateTotalDPS()
    {
        var totalDPS = 0.0;

        foreach (var hero in m_heros)
        {
            if (hero.IsActive())
            {
                totalDPS += hero.DPS;
            }
        }

        m_totalDPS = totalDPS;

        Hero.NotifyHeroTotalDPSChanged(m_totalDPS);
    }

    public int Count
    {
        get
        { 
            return m_heros.Count;
        }
    }

    /// <summary>
    /// Linear search that returns the first hero with a matching id, or null if none matches.
    /// </summary>
    public Hero GetById(int heroId)
    {
        foreach (var hero in m_heros)
        {
            if (hero.HeroId == heroId)
                return hero;
        }

        return null;
    }

    /// <summary>
    /// Returns null instead of throwing for an out-of-range index.
    /// </summary>
    public Hero GetByIndex(int index)
    {
        if (!IsValidIndex(index))
            return null;

        return m_heros[index];
    }

    public bool IsValidIndex(int index)
    {
        if (index < 0 || index >= this.Count)
            return false;

        return true;
    }

    /// <summary>
    /// Finds the first hero, by index, whose BaseCost is above the owned money, then makes that
    /// hero and every earlier one appear. The next unaffordable hero is therefore shown as well. If
    /// every hero is affordable, all of them appear. Example with costs 10, 100 and 1000: money 50
    /// stops at index 1, so heroes 0 and 1 appear. Money 5000 finds nothing, so index becomes 2 and
    /// all three appear. With no heroes the index becomes -1 and nothing happens. Heroes that have
    /// already appeared are skipped, so the call can be repeated.
    /// </summary>
    public void AnalyzeShouldHeroAppear(double ownedMoney)
    {
        var canAppearHeroIndex = -1;
        for (var i = 0; i < this.Count; i++)
        {
            if (ownedMoney < m_heros[i].BaseCost)
            {
                canAppearHeroIndex = i;

                break;
            }
        }

        var index = canAppearHeroIndex;
        if (canAppearHeroIndex == -1)
            index = this.Count - 1;

        for (var i = 0; i <= index; i++)
        {
            if (!m_heros[i].IsAppeared())
            {
                m_heros[i].Appear();
            }
        }
    }

    /// <summary>
    /// Revives every hero whose revive time has come and records their ids. The list is emptied
    /// even when nobody revives, so it only describes the latest call.
    /// </summary>
    public void AnalyzeShouldHeroRevive()
    {
        m_revivedHeroIds.Clear();

        foreach (var hero in m_heros)
        {
            if (hero.CheckIsTimeToRevive())
            {
                hero.SetField_IsAlive(true);

                m_revivedHeroIds.Add(hero.HeroId);
            }
        }
    }

    /// <summary>
    /// Returns the live list, which the next AnalyzeShouldHeroRevive call clears and refills.
    /// </summary>
    public List<int> GetRevivedHeroIds()
    {
        return m_revivedHeroIds;
    }

    public int GetUnlockedHeroCount()
    {
        int count = 0;

        foreach (var hero in m_heros)
        {
            if (hero.IsUnlocked())
                count++;
        }

        return count;
    }

    public int GetDeadHeroCount()
    {
        int count = 0;

        foreach (var hero in m_heros)
        {
            if (!hero.IsAlive())
                count++;
        }

        return count;
    }

    /// <summary>
    /// Same answer as GetDeadHeroCount() &gt; 0, but it stops at the first dead hero.
    /// </summary>
    public bool IsAnyHeroDead()
    {
        foreach (var hero in m_heros)
        {
            if (!hero.IsAlive())
                return true;
        }

        return false;
    }

    /// <summary>
    /// Also returns true when there are no heroes at all.
    /// </summary>
    public bool IsNoHeroUnlocked()
    {
        foreach (var hero in m_heros)
        {
            if (hero.IsUnlocked())
                return false;
        }

        return true;
    }
    
    public double TotalDPS
    {
        get { return m_totalDPS; }
    }

    // Traverse GM from the first one to the last one.
    public void AddSkillEffects()
    {
        // Only active heroes add their skill effects, in list order.
        foreach (var hero in m_heros)
        {
            if (hero.IsActive())
                hero.AddSkillEffects();
        }
    }

    /// <summary>
    /// Starts at a random index and wraps around, killing the first active hero it finds. With 4
    /// heroes and a start of 2, it checks 2, 3, 0 and then 1. It returns false when no hero is
    /// active, and with no heroes the loop does not run.
    /// </summary>
    public bool KillHeroRandomly()
    {
        var count = m_heros.Count;
        var randomIndex = UnityEngine.Random.Range(0, count);

        for (int i = 0; i < count; i++)
        {
            var index = (randomIndex + i) % count;
            var hero = GetByIndex(index);
            if (hero.IsActive())
            {
                hero.Die();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Heroes that have not yet appeared are skipped even if they could be unlocked or levelled.
    /// </summary>
    public bool CanUnlockOrLevelUpHero()
    {
        foreach (var hero in m_heros)
        {
            if (!hero.IsAppeared())
                continue;

            if (hero.CanUnlockOrLevelUp())
                return true;
        }

        return false;
    }

    /// <summary>
    /// Matches saved entries to heroes by id, not by position. Ids missing from the manager are
    /// logged and skipped, and heroes without a saved entry keep their current state. A null data
    /// object changes nothing.
    /// </summary>
    public void SetData(Data data)
    {
        if (data == null)
        {
            return;
        }

        // HeroData
        var heroDataCount = data.heroDatas.Count;
        for (var i = 0; i < heroDataCount; i++)
        {
            var heroData = data.heroDatas[i];
            var heroId = heroData.heroId;

            var hero = this.GetById(heroId);
            if (hero == null)
            {
                CLog.LogError(string.Format("Can't find hero {0} in heroMgr", heroId));
            }
            else
            {
                hero.SetData(heroData);
            }
        }
    }

    /// <summary>
    /// Builds one entry per hero, in list order.
    /// </summary>
    public Data ToData()
    {
        var data = new Data();
        
        foreach (var hero in m_heros)
        {
            var heroData = hero.ToData();
            data.heroDatas.Add(heroData);
        }

        return data;
    }

    /// <summary>
    /// Serializable snapshot of all heroes; LoadFrom and SaveTo use the same seven key names.
    /// </summary>
    public class Data
    {
        public List<Hero.Data> heroDatas = new List<Hero.Data>();

        public Data()
        {
        }

        /// <summary>
        /// Each field is stored as its own list. The entry at index i of every list belongs to the
        /// same hero, and the length of the heroId list sets how many heroes are read. Existing
        /// entries are discarded first.
        /// </summary>
        public void LoadFrom(Dictionary<string, object> dict)
        {
            heroDatas.Clear();

            var heroIdList = JSONUtil.GetListFromDict(dict, "heroId");
            var levelList = JSONUtil.GetListFromDict(dict, "level");
            var evolveLevel = JSONUtil.GetListFromDict(dict, "evolveLevel");
            var isAppeared = JSONUtil.GetListFromDict(dict, "isAppeared");
            var isAlive = JSONUtil.GetListFromDict(dict, "isAlive");
            var timeToRevive = JSONUtil.GetListFromDict(dict, "timeToRevive");
            var skillTreeData = JSONUtil.GetListFromDict(dict, "skillTreeData");

            var count = JSONUtil.GetCount(heroIdList);
            for (var i = 0; i < count; i++)
            {
                var heroData = new Hero.Data();
                heroData.heroId = JSONUtil.ObjectToInt(heroIdList[i], 0);
                heroData.level = JSONUtil.ObjectToInt(levelList[i], 0);
                heroData.evolveLevel = JSONUtil.ObjectToInt(evolveLevel[i], 0);
                heroData.isAppeared = JSONUtil.ObjectToBool(isAppeared[i], false);
                heroData.isAlive = JSONUtil.ObjectToBool(isAlive[i], false);
                heroData.timeToRevive = JSONUtil.ObjectToInt(timeToRevive[i], 0);
                heroData.skillTreeData.LoadFrom(JSONUtil.ObjectToDict(skillTreeData[i]));

                heroDatas.Add(heroData);
            }
        }

        /// <summary>
        /// Inverse of LoadFrom: writes column-wise lists under the same keys, one element per hero,
        /// in heroDatas order.
        /// </summary>
        public Dictionary<string, object> SaveTo()
        {
            var dict = new Dictionary<string, object>();
            var heroIdList = new List<object>();
            var levelList = new List<object>();
            var evolveLevelList = new List<object>();
            var isAppearedList = new List<object>();
            var isAliveList = new List<object>();
            var timeToReviveList = new List<object>();
            var skillTreeDataList = new List<object>();

            var count = heroDatas.Count;
            for (var i = 0; i < count; i++)
            {
                var heroData = heroDatas[i];
                heroIdList.Add(heroData.heroId);
                levelList.Add(heroData.level);
                evolveLevelList.Add(heroData.evolveLevel);
                isAppearedList.Add(heroData.isAppeared);
                isAliveList.Add(heroData.isAlive);
                timeToReviveList.Add(heroData.timeToRevive);
                skillTreeDataList.Add(heroData.skillTreeData.SaveTo());
            }

            dict["heroId"] = heroIdList;
            dict["level"] = levelList;
            dict["evolveLevel"] = evolveLevelList;
            dict["isAppeared"] = isAppearedList;
            dict["isAlive"] = isAliveList;
            dict["timeToRevive"] = timeToReviveList;
            dict["skillTreeData"] = skillTreeDataList;

            return dict;
        }
    }
}
