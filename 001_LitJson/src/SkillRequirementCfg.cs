// Placeholder until issue 7: a skilltree_requirement_*_cfg table (the nodes of one tree and their prerequisites).
using System;

public class SkillRequirementCfg : IAsset
{
    public bool Load(string bundleName, string assetName)
    {
        throw new NotImplementedException();
    }

    public int Count
    {
        get { throw new NotImplementedException(); }
    }

    public SkillRequirementPrototype GetByIndex(int index)
    {
        throw new NotImplementedException();
    }
}
