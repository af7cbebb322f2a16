/*
 * Groups the skill trees and fans calls such as status updates, effect application, resets and
 * cost or count totals out to each tree in insertion order. Lookup by category scans the list and
 * returns the first tree with that category. Its Data class nests one SkillTree.Data per tree,
 * keyed in the saved dictionary by the category's integer value.
 */
using System.Collections.Generic;

public class SkillTreeMgr
{
    private List<SkillTree> m_skillTrees = new List<SkillTree>();

    public void Add(SkillTree skillTree)
    {
        m_skillTrees.Add(skillTree);
    }

    public SkillTree GetSkillTree(Skill.Category category)
    {
        // Linear scan: if two trees share a category the one added first wins, and an unknown
        // category yields null.
        foreach (var skillTree in m_skillTrees)
        {
            if (skillTree.GetCategory() == category)
                return skillTree;
        }
        return null;
    }

    public void UpdateAllSkillStatus()
    {
        foreach (var skillTree in m_skillTrees)
            skillTree.UpdateAllSkillStatus();
    }

    public void AddSkillEffects(bool forSpecificSkill)
    {
        foreach (var skillTree in m_skillTrees)
            skillTree.AddEffects(forSpecificSkill);
    }

    public Skill GetSkill(Skill.Category category, int nodeId)
    {
        var skillTree = GetSkillTree(category);
        if (skillTree == null)
            return null;

        // Returns null both when the category has no tree and when the tree lacks the node id.
        var skill = skillTree.GetById(nodeId);
        return skill;
    }

    public void ResetSkillTrees()
    {
        foreach (var skillTree in m_skillTrees)
            skillTree.Reset();
    }

    public double CalculateSkillTreesTotalCost()
    {
        double totalCost = 0;
        foreach (var skillTree in m_skillTrees)
            totalCost += skillTree.CalculateTotalCost();
        return totalCost;
    }

    public int GetActiveSkillTotalCount()
    {
        int total = 0;
        foreach (var skillTree in m_skillTrees)
            total += skillTree.GetActiveSkillCount();
        return total;
    }

    public void SetData(Data data)
    {
        if (data == null)
            return;

        // Entries for categories with no tree are logged and skipped; the rest go through each
        // tree's SetData, which checks the category again.
        int count = data.skillTreeDatas.Count;
        for (int i = 0; i < count; i++)
        {
            var skillTreeData = data.skillTreeDatas[i];
            var category = skillTreeData.skillCategory;

            var tree = GetSkillTree(category);
            if (tree == null)
            {
                CLog.LogError(string.Format("Can't find skillTree {0} in skillTreeModule", category));
                continue;
            }

            tree.SetData(skillTreeData);
        }
    }

    public Data ToData()
    {
        Data data = new Data();

        foreach (var tree in m_skillTrees)
        {
            var skillTreeData = tree.ToData();
            data.skillTreeDatas.Add(skillTreeData);
        }

        return data;
    }

    public class Data
    {
        public List<SkillTree.Data> skillTreeDatas = new List<SkillTree.Data>();

        public void LoadFrom(Dictionary<string, object> dict)
        {
            skillTreeDatas.Clear();

            // Keys are ignored on load; each tree's category is read from inside its own
            // dictionary, so the order of entries does not matter.
            foreach (var pair in dict)
            {
                var skillTreeData = new SkillTree.Data();
                skillTreeData.LoadFrom(JSONUtil.ObjectToDict(pair.Value));

                skillTreeDatas.Add(skillTreeData);
            }
        }

        public Dictionary<string, object> SaveTo()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            int count = skillTreeDatas.Count;
            for (int i = 0; i < count; i++)
            {
                var skillTreeData = skillTreeDatas[i];

                // The key is the category's integer as a string, so a category with value 2 is
                // stored under "2"; trees with the same category share a key and the later one
                // replaces the earlier.
                string key = (int) skillTreeData.skillCategory + string.Empty;

                dict[key] = skillTreeData.SaveTo();
            }

            return dict;
        }
    }
}
