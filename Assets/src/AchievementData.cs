/*
 * Supplies the numbers that achievement progress is measured against. Some counters live in fields
 * and persist through LoadData/SaveData as a string-keyed dictionary. Others are read live from
 * the friend UI, skill tree, hero, special and monster modules each time they are asked for.
 * m_mostSkillHeroId links CompareHeroSkillCount, which updates it, to GetSkillUnlockedCount, which
 * reads it. m_maxEvolveLevel is a cache computed from config and is not saved.
 */
using System.Collections.Generic;

public class AchievementData
{
    private int m_addedFriendCount;
    private int m_highestEvolveLevel;
    private int m_specialReleasedSametime;
    private int m_prestigeCount;
    private int m_evolveCount;
    private int m_defeatChampionThreeSec;
    /// <summary>
    /// Id of the hero that CompareHeroSkillCount last found to have the most unlocked skills; it is
    /// persisted and starts at 0.
    /// </summary>
    private int m_mostSkillHeroId;
    /// <summary>
    /// Cache for GetMaxEvolveLevel. 0 means not computed yet, so if every configured monster gives
    /// level 0 the scan repeats on each call.
    /// </summary>
    private int m_maxEvolveLevel;


    public int GetAddedFrientCount
    {
        get
        {
            return UIFriendTab.AllFriendCount;
        }
    }
    public int GetHighestEvolveLevel
    {
        get
        {            
            return m_highestEvolveLevel;
        }
    }
    public int GetSpecialReleasedSametime
    {
        get
        {
            return m_specialReleasedSametime;
        }
    }
    public int PrestigeCount
    {
        get { return m_prestigeCount; }
    }
    public int EvolveCount
    {
        get { return m_evolveCount; }
    }
    public void AddEvolveCount()
    {
        m_evolveCount++;
    }
    public void AddPrestigeCount()
    {
        m_prestigeCount++;
    }
    public int GetDefeatChampionThreeSecCount
    {
        get { return m_defeatChampionThreeSec; }
    }
    public void AddDefeatChampionThreeSec()
    {
        m_defeatChampionThreeSec++;        
    }
    
    /// <summary>
    /// Counts active skills in the tree of the given category, and returns 0 when the module or
    /// that tree is absent.
    /// </summary>
    public int GetSkillTreeUnlockedCount(Skill.Category type)
    {
        if (SkillTreeModule.Instance == null)
        {
            return 0;
        }

        SkillTreeMgr skillMgr = SkillTreeModule.Instance.SkillTreeMgr;
        SkillTree skillTree = skillMgr.GetSkillTree(type);
        if(skillTree == null)
        {
            return 0;
        }
        return skillTree.GetActiveSkillCount();
    }

    /// <summary>
    /// Counts aniforms matching the prestige monster ids, using the monster config.
    /// </summary>
    public int GetCollectedAniformCount()
    {
        List<string> tempPrestigeMonsterIdList = UIPrestige.GetPresiegeMonsterId();
        int count = ChaosModule.monstersCfg.GetAniformCount(tempPrestigeMonsterIdList);
        return count;
    }
    /// <summary>
    /// Counts one release only when every special is both unlocked and Active; the first one that
    /// fails returns false without counting. With no specials the loop is skipped and the counter
    /// still increments.
    /// </summary>
    public bool OnReleaseSpecial()
    {
        if (AniformSpecialModule.Instance == null)
        {
            return false;
        }

        AniformSpecialMgr specialMgr = AniformSpecialModule.Instance.SpecialMgr;
        if (specialMgr == null)
        {
            return false;
        }

        for (int i = 0; i < specialMgr.Count; i++)
        {
            AniformSpecial special = specialMgr.GetByIndex(i);
            if(!special.IsUnlocked() || special.GetState() != AniformSpecial.State.Active)
            {
                return false;
            }
        }

        m_specialReleasedSametime++;
        return true;
    }
    /// <summary>
    /// A hero counts only if it has both appeared and been unlocked.
    /// </summary>
    public int GetUnlockedHeroCount()
    {
        if (HeroModule.Instance == null)
            return 0;

        HeroMgr mgr = HeroModule.Instance.HeroMgr;

        if (mgr == null)
        {
            return 0;
        }
        int unlockedHeroCount = 0;
        for (int i = 0; i < mgr.Count; ++i)
        {
            Hero hero = mgr.GetByIndex(i);
            if (hero.IsAppeared() && hero.IsUnlocked())
            {
                unlockedHeroCount++;
            }

        }
        return unlockedHeroCount;
    }
    /// <summary>
    /// Total heroes, whatever their state; AchievementInfo uses it as the target when counting
    /// unlocked heroes.
    /// </summary>
    public int GetHeroCount()
    {
        HeroMgr mgr = HeroModule.Instance.HeroMgr;

        if (mgr != null)
        {
            return mgr.Count;
        }
       return  0;

    }
    /// <summary>
    /// Keeps a running champion. The given hero replaces the stored one only with strictly more
    /// unlocked skills, so ties keep the old id. A missing hero or skill tree counts as 0. For
    /// example, stored hero 3 skills and hero id 5 with 3 skills gives no change and returns false.
    /// The result says whether id is now the champion.
    /// </summary>
    public bool CompareHeroSkillCount(int id)
    {
        HeroMgr mgr = HeroModule.Instance.HeroMgr;
        if (mgr == null)
        {
            return false;
        }
           
        Hero hero = mgr.GetById(id);
        int heroSkillCount = 0;
        if(hero != null && hero.GetSkillTree() != null)
        {
            heroSkillCount = hero.GetSkillTree().GetUnlockedSkillCount();
        }
        
        Hero mostSkillHero = mgr.GetById(m_mostSkillHeroId);
        int mostSkillHeroCount = 0;
        if (mostSkillHero != null && mostSkillHero.GetSkillTree() != null)
        {
            mostSkillHeroCount = mostSkillHero.GetSkillTree().GetUnlockedSkillCount();
        }        

        if (heroSkillCount > mostSkillHeroCount)
        {
            m_mostSkillHeroId = id;
        }

        return m_mostSkillHeroId == id;
    }

    /// <summary>
    /// For the champion hero, counts configured skills whose unlockLevel is at or below the hero's
    /// level. For example, unlock levels 1, 5 and 10 at hero level 6 give 2.
    /// </summary>
    public int GetSkillUnlockedCount()
    {
        HeroMgr mgr = HeroModule.Instance.HeroMgr;
        if (mgr == null)
        {
            return 0;
        }

        Hero mostSkillHero = mgr.GetById(m_mostSkillHeroId);
        if (mostSkillHero == null)
        {
            return 0;
        }

        HeroSkillCfg skillCfg = HeroModule.Instance.HeroSkillCfg;
        if (skillCfg == null)
        {
            return 0;
        }
            
        List<HeroSkillPrototype> skills = skillCfg.Find(mostSkillHero.HeroId);

        int unlockedSkillCount = 0;
        foreach (HeroSkillPrototype skill in skills)
        {
            if (skill.unlockLevel <= mostSkillHero.Level)
            {
                unlockedSkillCount++;
            }
        }
        return unlockedSkillCount;
    }

    /// <summary>
    /// Takes the configured skill list of the hero at index 1 and uses its size as the total number
    /// of skills.
    /// </summary>
    public int GetTotalSkillcount()
    {
        HeroMgr mgr = HeroModule.Instance.HeroMgr;

        if (mgr == null || mgr.Count == 0)
        {
            return 0;
        }
          
        HeroSkillCfg skillCfg = HeroModule.Instance.HeroSkillCfg;
        if (skillCfg == null)
        {
            return 0;
        }

        Hero hero = mgr.GetByIndex(1);
        if(hero == null)
        {
            return 0;
        }

        List<HeroSkillPrototype> skills = skillCfg.Find(hero.HeroId);

        return skills == null? 0 : skills.Count;
    }
    /// <summary>
    /// Returns the highest evolve level among the prestige monster ids, or 0 when the list is
    /// empty.
    /// </summary>
    public int GetHighestAnifromEvolve()
    {
        List<string> tempPrestigeMonsterIdList = UIPrestige.GetPresiegeMonsterId();
        if (tempPrestigeMonsterIdList.Count == 0)
        {
            return 0;
        }

        int highestEvolveLevel = 0;
        foreach (string id in tempPrestigeMonsterIdList)
        {
            int number = int.Parse(id);
            // The evolve level is the tens digit of the numeric id, so "1234" gives 123 % 10 = 3.
            // int.Parse throws on a non-numeric id.
            int evolveLevel = (number / 10) % 10;
            if (highestEvolveLevel < evolveLevel)
            {
                highestEvolveLevel = evolveLevel;
            }
        }



        return highestEvolveLevel;
    }

    /// <summary>
    /// Same tens-digit rule applied to every configured monster. The result is cached in
    /// m_maxEvolveLevel after the first non-zero result.
    /// </summary>
    public int GetMaxEvolveLevel()
    {
        if (m_maxEvolveLevel != 0)
        {
            return m_maxEvolveLevel;
        }

        List<AniformCfg.AniformPrototype> tempList = ChaosModule.monstersCfg.Cfgs;
        
        foreach(var tempAniform in tempList)
        {
            int number = int.Parse(tempAniform.monsterId);
            int evolveLevel = (number / 10) % 10;
            if (m_maxEvolveLevel < evolveLevel)
            {
                m_maxEvolveLevel = evolveLevel;
            }
        }

        return m_maxEvolveLevel;
    }
        

    /// <summary>
    /// A missing key loads as 0. m_maxEvolveLevel is not part of the saved data.
    /// </summary>
    public void LoadData(Dictionary<string, object> dict)
    {
        m_addedFriendCount = JSONUtil.GetIntFromDict(dict, "addedFriendCount", 0);
        m_highestEvolveLevel = JSONUtil.GetIntFromDict(dict, "highestEvolveLevel", 0);
        m_specialReleasedSametime = JSONUtil.GetIntFromDict(dict, "specialReleasedSametime", 0);
        m_prestigeCount = JSONUtil.GetIntFromDict(dict, "prestigeCount", 0);
        m_evolveCount = JSONUtil.GetIntFromDict(dict, "evolveCount", 0);
        m_defeatChampionThreeSec = JSONUtil.GetIntFromDict(dict, "defeatChampionThreeSec", 0);
        m_mostSkillHeroId = JSONUtil.GetIntFromDict(dict, "mostSkillHeroId", 0);       
    }

    /// <summary>
    /// Uses the same keys as LoadData, so a saved dictionary loads back into the same fields.
    /// </summary>
    public Dictionary<string, object> SaveData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["addedFriendCount"] = m_addedFriendCount;
        data["highestEvolveLevel"] = m_highestEvolveLevel;
        data["specialReleasedSametime"] = m_specialReleasedSametime;
        data["prestigeCount"] = m_prestigeCount;
        data["evolveCount"] = m_evolveCount;
        data["defeatChampionThreeSec"] = m_defeatChampionThreeSec;
        data["mostSkillHeroId"] = m_mostSkillHeroId;

        return data;
    }
}
