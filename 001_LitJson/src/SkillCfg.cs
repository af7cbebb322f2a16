// Placeholder until issue 7: the skilltree_cfg table (one row per node of every category).
using System;

public class SkillCfg : IAsset
{
    public bool Load(string bundleName, string assetName)
    {
        throw new NotImplementedException();
    }

    public SkillPrototype GetById(Skill.Category category, int nodeId)
    {
        throw new NotImplementedException();
    }
}
