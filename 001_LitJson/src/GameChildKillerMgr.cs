// Placeholder until issue 13: keeps the GameChildKillers and runs them by their input key.
using System;

public class GameChildKillerMgr
{
    public static GameChildKillerMgr Instance { get; private set; }

    public void Regist(GameChildKiller killer)
    {
        throw new NotImplementedException();
    }
}
