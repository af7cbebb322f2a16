// Placeholder until issue 12: the animation-effect tables (AFCfg) kept per aniform index.
using System;

public class AFCfgMgr
{
    public static AFCfgMgr Instance { get; private set; }

    public static AFCfg Load(string bundleName, string assetName)
    {
        throw new NotImplementedException();
    }

    public void Add(int aniformIndex, AFCfg cfg)
    {
        throw new NotImplementedException();
    }

    public AFPrototype Get(int aniformIndex, string animationName)
    {
        throw new NotImplementedException();
    }
}
