using System.Collections.Generic;

/// <summary>
/// One row of a skilltree_requirement_*_cfg table: a node and the nodes that unlock it.
/// </summary>
public class SkillRequirementPrototype
{
    public int nodeId;

    public List<int> preRequisiteNodeIds = new List<int>();
}
