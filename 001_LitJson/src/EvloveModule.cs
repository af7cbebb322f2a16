// Placeholder until issue 6: the evolve module that loads the evolve table and owns its manager.
using System;

public class EvloveModule : GameModule
{
    public static EvloveModule Instance { get; private set; }

    public EvloveCfg EvloveCfg { get; private set; }
    public EvloveMgr EvloveMgr { get; private set; }

    public override void OnLoad()
    {
        throw new NotImplementedException();
    }

    public override void OnRelease()
    {
        throw new NotImplementedException();
    }
}
