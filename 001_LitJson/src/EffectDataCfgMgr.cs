// Placeholder until issue 12: the effect data tables (EffectDataCfg) kept per aniform index.
using System;

public class EffectDataCfgMgr
{
    public static EffectDataCfgMgr Instance { get; private set; }

    public static EffectDataCfg Load(string bundleName, string assetName)
    {
        throw new NotImplementedException();
    }

    public void Add(int aniformIndex, EffectDataCfg cfg)
    {
        throw new NotImplementedException();
    }

    public EffectData GetData(int aniformIndex, string fxName)
    {
        throw new NotImplementedException();
    }
}
