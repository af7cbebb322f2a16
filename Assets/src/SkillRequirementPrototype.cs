using System.Collections.Generic;

/// <summary>
/// One row of a skilltree_requirement_*_cfg table: a node and the nodes that unlock it.
/// </summary>
public class SkillRequirementPrototype
{
    public int nodeId;

    public List<int> preRequisiteNodeIds = new List<int>();

    /// <summary>
    /// The ids are written "2;3"; an empty cell gives an empty list.
    /// </summary>
    public SkillRequirementPrototype(SkillRequirementEntry entry)
    {
        this.nodeId = entry.nodeId;
        if (string.IsNullOrEmpty(entry.preRequisiteNodeIds))
            return;

        foreach (string s in entry.preRequisiteNodeIds.Split(';'))
        {
            int id;
            if (int.TryParse(s, out id))
                preRequisiteNodeIds.Add(id);
            else
                CLog.LogError("SkillRequirementPrototype: bad preRequisiteNodeIds: " + entry.preRequisiteNodeIds);
        }
    }
}
