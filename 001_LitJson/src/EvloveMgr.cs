// Placeholder until issue 6: the evolve steps reached by the player's aniform.
using System;

public class EvloveMgr
{
    public int Count
    {
        get { throw new NotImplementedException(); }
    }

    public Evlove GetBySpecialIndex(int specialIndex)
    {
        throw new NotImplementedException();
    }

    public void ClearItems()
    {
        throw new NotImplementedException();
    }
}
