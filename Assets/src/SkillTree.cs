/*
 * Holds one category's skills, built from a requirement config whose entries each name a node id;
 * each id is paired with its prototype from the shared skill config. Skills are stored twice: a
 * dictionary for lookup by node id and a list that keeps config order for index access and
 * iteration. Spending and refunds go through GameEconomic's DNA, where LevelUp charges, Reset
 * refunds the accumulated TotalCost, and both recompute every skill's lock state afterwards.
 * ToData and SetData, with the nested Data class's SaveTo and LoadFrom, convert the tree's
 * progress to and from a dictionary of parallel lists.
 */
using System.Collections.Generic;

public class SkillTree
{
    private Skill.Category m_category;
    private SkillCfg m_skillCfg;
    private SkillRequirementCfg m_requirementCfg;
    private Dictionary<int, Skill> m_skillDict;
    private List<Skill> m_skillList;

    public SkillTree(Skill.Category category, SkillCfg skillCfg, SkillRequirementCfg requirementCfg)
    {
        m_category = category;
        m_skillCfg = skillCfg;
        m_requirementCfg = requirementCfg;

        m_skillDict = new Dictionary<int, Skill>();
        m_skillList = new List<Skill>();

        // The list follows the requirement config's order, so index i of GetByIndex is config
        // entry i; a node id repeated in the config makes Dictionary.Add throw.
        for (int i = 0; i < requirementCfg.Count; i++)
        {
            var requirementProto = requirementCfg.GetByIndex(i);

            int nodeId = requirementProto.nodeId;
            var skillProto = skillCfg.GetById(category, nodeId);
            var skill = new Skill(skillProto, requirementProto);

            m_skillDict.Add(nodeId, skill);
            m_skillList.Add(skill);
        }
    }

    public Skill.Category GetCategory()
    {
        return m_category;
    }

    public Skill GetById(int nodeId)
    {
        if (!m_skillDict.ContainsKey(nodeId))
            return null;
        return m_skillDict[nodeId];
    }

    public Skill GetByIndex(int index)
    {
        // Out-of-range indexes, including negatives, return null instead of throwing.
        if (index < 0 || index >= Count)
            return null;
        return m_skillList[index];
    }

    public bool LevelUp(Skill skill)
    {
        if (!CanLevelUp(skill))
            return false;

        // The cost is read once, before the skill changes level, so the DNA charged and the amount
        // added to TotalCost are the same value.
        double levelUpCost = skill.GetLevelUpCost();

        GameEconomic.CostDNA(levelUpCost);
        skill.LevelUp();
        skill.TotalCost += levelUpCost;
        // Every skill is re-evaluated after the level change, because UpdateSkillStatus unlocks a
        // skill from the active state of its prerequisites.
        UpdateAllSkillStatus();

        skill.NotifySkillLevelUp();

        return true;
    }

    public bool CanLevelUp(Skill skill)
    {
        if (skill == null)
            return false;

        if (skill.IsLocked())
            return false;

        if (skill.IsReachMaxLevel())
            return false;

        double levelUpCost = skill.GetLevelUpCost();

        // Equal funds are enough: with 50 DNA and a cost of 50 the check passes.
        if (GameEconomic.DNA < levelUpCost)
            return false;

        return true;
    }

    public void UpdateAllSkillStatus()
    {
        foreach (var skill in m_skillList)
            UpdateSkillStatus(skill);
    }

    /// <summary>
    /// Active skills keep their state. A skill with no requirement is unlocked; otherwise one
    /// active prerequisite is enough, and a prerequisite id absent from this tree also counts as
    /// met. An empty prerequisite list leaves the skill locked. Example: prerequisites [3, 7] where
    /// 3 is locked and 7 is active gives unlocked.
    /// </summary>
    public void UpdateSkillStatus(Skill skill)
    {
        if (skill.IsActive())
            return;

        var requirement = skill.Requirement;
        if (requirement == null)
        {
            skill.SetUnlocked();
        }
        else
        {
            bool isUnlocked = false;
            foreach (int preRequisiteNodeId in requirement.preRequisiteNodeIds)
            {
                var preRequisiteSkill = GetById(preRequisiteNodeId);
                if (preRequisiteSkill == null)
                {
                    isUnlocked = true;
                    break;
                }

                if (preRequisiteSkill.IsActive())
                {
                    isUnlocked = true;
                    break;
                }
            }

            if (isUnlocked)
                skill.SetUnlocked();
            else
                skill.SetLocked();
        }
    }

    public int Count
    {
        get { return m_skillList.Count; }
    }

    public void AddEffects(bool forSpecificSkill)
    {
        foreach (var skill in m_skillList)
        {
            if (!skill.IsActive())
                continue;

            // Called once for specific skills and once for the rest, so each active skill's effect
            // is added only by the call that matches its kind.
            if (skill.IsSpecific() != forSpecificSkill)
                continue;

            skill.AddEffect();
        }
    }

    public void Reset()
    {
        // Each skill's TotalCost is added before that skill's Reset is called, and the sum is
        // refunded as DNA in one call; for example, two skills that cost 10 and 25 give back 35.
        double totalCost = 0;
        foreach (var skill in m_skillList)
        {
            totalCost += skill.TotalCost;
            skill.Reset();
        }

        GameEconomic.AddDNA(totalCost);
        // Lock states are recomputed after the refund so that only skills whose requirement is met
        // start unlocked again.
        UpdateAllSkillStatus();

        Skill.NotifySkillTreeReset(m_category);
    }

    public double CalculateTotalCost()
    {
        double totalCost = 0;
        foreach (var skill in m_skillList)
            totalCost += skill.TotalCost;
        return totalCost;
    }

    public int GetActiveSkillCount()
    {
        int total = 0;
        foreach (var skill in m_skillList)
        {
            if (skill.IsActive())
                total++;
        }
        return total;
    }

    public void SetData(Data data)
    {
        if (data == null)
            return;

        // Data for another category is rejected whole with a logged error, so nothing is applied.
        if (m_category != data.skillCategory)
        {
            CLog.LogError(string.Format("SkillTree.SetData() error. expected skillTreeType: {0}, actual skillTreeType: {1}",
                m_category, data.skillCategory));
            return;
        }

        int count = data.skillDatas.Count;
        for (int i = 0; i < count; i++)
        {
            var skillData = data.skillDatas[i];

            int nodeId = skillData.nodeId;
            var skill = GetById(nodeId);
            // Saved nodes missing from the current config are logged and skipped; skills with no
            // saved entry keep their current state. Lock states are not recomputed here.
            if (skill == null)
            {
                CLog.LogError(string.Format("Can't find skill {0} in skillTree {1}", nodeId, m_category));
                continue;
            }

            skill.SetData(skillData);
        }
    }

    public Data ToData()
    {
        Data data = new Data();

        data.skillCategory = m_category;
        foreach (var skill in m_skillList)
        {
            var skillData = skill.ToData();
            data.skillDatas.Add(skillData);
        }

        return data;
    }

    public class Data
    {
        public Skill.Category skillCategory;
        public List<Skill.Data> skillDatas = new List<Skill.Data>();

        /// <summary>
        /// Reads four parallel lists where index i across "nodeId", "isUnlocked", "level" and
        /// "totalCost" describes one skill. The count comes from the node id list, so the other
        /// three must have at least that many entries. Existing entries are cleared first, so
        /// calling twice does not duplicate skills.
        /// </summary>
        public void LoadFrom(Dictionary<string, object> dict)
        {
            skillDatas.Clear();

            int category = JSONUtil.GetIntFromDict(dict, "category");
            skillCategory = (Skill.Category) category;

            List<object> nodeIds  = JSONUtil.GetListFromDict(dict, "nodeId");
            List<object> flags    = JSONUtil.GetListFromDict(dict, "isUnlocked");
            List<object> levels   = JSONUtil.GetListFromDict(dict, "level");
            List<object> costList = JSONUtil.GetListFromDict(dict, "totalCost");

            int count = JSONUtil.GetCount(nodeIds);
            for (int i = 0; i < count; i++)
            {
                Skill.Data data = new Skill.Data();
                data.nodeId = JSONUtil.ObjectToInt(nodeIds[i]);
                data.isUnlocked = JSONUtil.ObjectToBool(flags[i]);
                data.level = JSONUtil.ObjectToInt(levels[i]);
                data.totalCost = JSONUtil.ObjectToDouble(costList[i]);

                skillDatas.Add(data);
            }
        }

        /// <summary>
        /// Writes the column layout that LoadFrom reads: two skills with node ids 1 and 2 at levels
        /// 3 and 0 give "nodeId": [1, 2] and "level": [3, 0]. The category is stored as its integer
        /// value.
        /// </summary>
        public Dictionary<string, object> SaveTo()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            List<object> nodeIds  = new List<object>();
            List<object> flags    = new List<object>();
            List<object> levels   = new List<object>();
            List<object> costList = new List<object>();

            int count = skillDatas.Count;
            for (int i = 0; i < count; i++)
            {
                Skill.Data data = skillDatas[i];
                nodeIds.Add(data.nodeId);
                flags.Add(data.isUnlocked);
                levels.Add(data.level);
                costList.Add(data.totalCost);
            }

            int category = (int) skillCategory;
            dict["category"]   = category;
            dict["nodeId"]     = nodeIds;
            dict["isUnlocked"] = flags;
            dict["level"]      = levels;
            dict["totalCost"]  = costList;

            return dict;
        }
    }
}
