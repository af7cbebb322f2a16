// Placeholder until issue 6: the evolve table.
using System;

public class EvloveCfg
{
    public EvlovePrototype GetByItemId(int itemId)
    {
        throw new NotImplementedException();
    }
}
