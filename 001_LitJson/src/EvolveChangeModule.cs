// Placeholder until issue 6: the module of the evolve stage.
using System;

public class EvolveChangeModule : GameModule
{
    public static EvolveChangeModule Instance { get; private set; }

    public EvolveStageMgr evolveStageMgr;

    public override void OnLoad()
    {
        throw new NotImplementedException();
    }

    public override void OnRelease()
    {
        throw new NotImplementedException();
    }
}
