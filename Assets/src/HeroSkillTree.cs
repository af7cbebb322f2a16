/*
 * Builds one skill per prototype for a hero, keeping them in a list in prototype order and in a
 * dictionary by skill id. Index queries such as GetByIndex, the next locked index and the unlocked
 * count walk the list, while GetById and SetData use the dictionary. AddEffects and RemoveEffects
 * apply or undo the effects of whichever skills are unlocked at the time of the call. ToData
 * collects one record per skill, SetData routes records back by id, and Data's LoadFrom and SaveTo
 * turn those records into and from two parallel lists keyed "skillId" and "isUnlocked".
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A hero's bonus skills, held both in config order and by id.
/// </summary>
public class HeroSkillTree
{
    private Hero m_hero;
    private List<HeroSkill> m_skillList = new List<HeroSkill>();
    private Dictionary<int, HeroSkill> m_skillDict = new Dictionary<int, HeroSkill>();

    public HeroSkillTree(Hero hero, List<HeroSkillPrototype> skillPrototypes)
    {
        // Assigned before the loop because the duplicate id log reads this.Hero.HeroId.
        m_hero = hero;

        foreach (var prototype in skillPrototypes)
        {
            // Each skill keeps this tree so that ThisGMDamage and Evolve can reach the hero.
            var skill = new HeroSkill(this, prototype);
            m_skillList.Add(skill);

            var skillId = skill.SkillId;
            // Duplicate ids stay in the list but only the first is found by GetById.
            if (m_skillDict.ContainsKey(skillId))
            {
                CLog.LogError(string.Format("hero {0} has the same id skill: {1}", this.Hero.HeroId, skillId));
            }
            else
            {
                m_skillDict[skillId] = skill;
            }
        }
    }

    public Hero Hero
    {
        get { return m_hero; }
    }

    public int Count
    {
        get { return m_skillList.Count; }
    }

    /// <summary>
    /// An unknown id gives null rather than throwing, so callers must check the result.
    /// </summary>
    public HeroSkill GetById(int skillId)
    {
        if (!m_skillDict.ContainsKey(skillId))
            return null;

        return m_skillDict[skillId];
    }

    /// <summary>
    /// Negative or too-large indexes give null.
    /// </summary>
    public HeroSkill GetByIndex(int index)
    {
        if (IsValidIndex(index) == false)
            return null;

        return m_skillList[index];
    }

    private bool IsValidIndex(int index)
    {
        if (index < 0 || index >= Count)
            return false;

        return true;
    }

    // Return -1 if every skill is unlocked
    public int GetNextLockedSkillIndex()
    {
        // For example, with skills unlocked, locked, unlocked this returns 1, the first locked one
        // in list order.
        int index = -1;

        for (int i = 0; i < Count; i++)
        {
            var skill = m_skillList[i];

            if (!skill.IsUnlocked())
            {
                index = i;

                break;
            }
        }

        return index;
    }

    /// <summary>
    /// Walks the list, so a skill whose id was a duplicate still counts.
    /// </summary>
    public int GetUnlockedSkillCount()
    {
        int count = 0;

        for (int i = 0; i < Count; i++)
        {
            var skill = m_skillList[i];

            if (skill.IsUnlocked())
                count++;
        }

        return count;
    }

    public void AddEffects()
    {
        // Skills are applied in list order, and locked skills are skipped.
        foreach (var skill in m_skillList)
        {
            if (skill.IsUnlocked())
                skill.AddEffect();
        }
    }

    /// <summary>
    /// Only unlocked skills are undone, matching what AddEffects applied.
    /// </summary>
    public void RemoveEffects()
    {
        // If SetData changes unlock flags between AddEffects and RemoveEffects, the two loops act
        // on different sets of skills.
        foreach (var skill in m_skillList)
        {
            if (skill.IsUnlocked())
                skill.RemoveEffect();
        }
    }


    #region Data

    /// <summary>
    /// Restores unlock flags by skill id only; it does not apply effects, so AddEffects must be
    /// called separately.
    /// </summary>
    public void SetData(Data data)
    {
        if (data == null)
        {
            return;
        }

        // SkillData
        var skillDataCount = data.skillDatas.Count;
        // Records with an unknown id are logged and skipped, and a skill with no record keeps its
        // current flag; a record for a duplicated id reaches only the first skill.
        for (var i = 0; i < skillDataCount; i++)
        {
            var skillData = data.skillDatas[i];
            var skillId = skillData.skillId;

            var skill = this.GetById(skillId);
            if (skill == null)
            {
                CLog.LogError(string.Format("Can't find skill {0} in hero {1}", skillId, this.Hero.HeroId));
            }
            else
            {
                skill.SetData(skillData);
            }
        }
    }

    public Data ToData()
    {
        var data = new Data();

        // One record per list entry in list order, duplicates included, so SaveTo writes them in
        // the same order.
        foreach (var skill in m_skillList)
        {
            var skillData = skill.ToData();
            data.skillDatas.Add(skillData);
        }

        return data;
    }

    public class Data
    {
        public List<HeroSkill.Data> skillDatas = new List<HeroSkill.Data>();

        public Data()
        {
        }

        /// <summary>
        /// Parallel lists as in HeroMgr.Data; the count comes from skillId, so isUnlocked must be
        /// at least as long.
        /// </summary>
        public void LoadFrom(Dictionary<string, object> dict)
        {
            // Cleared first so loading replaces any earlier records instead of appending to them.
            skillDatas.Clear();

            var skillIdList = JSONUtil.GetListFromDict(dict, "skillId");
            var isUnlockedList = JSONUtil.GetListFromDict(dict, "isUnlocked");

            // The loop runs once for each entry in the skillId list.
            var count = JSONUtil.GetCount(skillIdList);
            for (var i = 0; i < count; i++)
            {
                var skillData = new HeroSkill.Data();
                skillData.skillId = JSONUtil.ObjectToInt(skillIdList[i], 0);
                skillData.isUnlocked = JSONUtil.ObjectToBool(isUnlockedList[i], false);

                skillDatas.Add(skillData);
            }
        }

        /// <summary>
        /// For example, records (3, unlocked) and (5, locked) give skillId [3, 5] and isUnlocked
        /// [true, false], the same layout that LoadFrom reads.
        /// </summary>
        public Dictionary<string, object> SaveTo()
        {
            var dict = new Dictionary<string, object>();
            var skillIdList = new List<object>();
            var isUnlockedList = new List<object>();

            var count = skillDatas.Count;
            for (var i = 0; i < count; i++)
            {
                var skillData = skillDatas[i];
                skillIdList.Add(skillData.skillId);
                isUnlockedList.Add(skillData.isUnlocked);
            }

            dict["skillId"] = skillIdList;
            dict["isUnlocked"] = isUnlockedList;

            return dict;
        }
    }

    #endregion
}
