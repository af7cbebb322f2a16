using System.Collections.Generic;
using UnityEngine;
using FileHelpers;

/// <summary>
/// A skilltree_requirement_*_cfg table: the nodes of one tree, in file order, and their
/// prerequisites.
/// </summary>
public class SkillRequirementCfg : IAsset
{
    private List<SkillRequirementPrototype> m_requirements = new List<SkillRequirementPrototype>();

    public bool Load(string bundleName, string assetName)
    {
        m_requirements.Clear();

        TextAsset ta = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (ta == null)
            return false;

        FileHelperEngine engine = new FileHelperEngine(typeof(SkillRequirementEntry));
        SkillRequirementEntry[] entries = engine.ReadString(ta.text) as SkillRequirementEntry[];
        foreach (SkillRequirementEntry entry in entries)
            m_requirements.Add(new SkillRequirementPrototype(entry));

        return true;
    }

    public int Count
    {
        get { return m_requirements.Count; }
    }

    public SkillRequirementPrototype GetByIndex(int index)
    {
        if (index < 0 || index >= Count)
            return null;
        return m_requirements[index];
    }
}

[DelimitedRecord(",")]
[IgnoreEmptyLines]
[IgnoreFirst]
public class SkillRequirementEntry
{
    public int nodeId;
    // Node ids joined with ';'. Any one active prerequisite unlocks the node; an id not in the tree
    // (0) marks a root.
    public string preRequisiteNodeIds;
}
