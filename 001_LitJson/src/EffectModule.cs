// Placeholder until issue 12: the effect module that owns the game's FXDNS and the effect managers.
using System;

public class EffectModule : GameModule
{
    public static EffectModule Instance { get; private set; }

    public FXDNS fxDNS;

    public override void OnLoad()
    {
        throw new NotImplementedException();
    }

    public override void OnRelease()
    {
        throw new NotImplementedException();
    }
}
