// Placeholder until issue 6: the evolve twin of MonsterLevelUp (whether the aniform can evolve, its cost, doing it).
using System;

public class EvloveStatus
{
    public enum State
    {
        UnlockEvlove,
    }

    public static EvloveStatus Instance { get; private set; }

    public static Action onEvloveStart;

    public bool Calcualte()
    {
        throw new NotImplementedException();
    }

    public void DoIt()
    {
        throw new NotImplementedException();
    }

    public double GetCost()
    {
        throw new NotImplementedException();
    }

    public State GetState()
    {
        throw new NotImplementedException();
    }

    public bool HasEnoughMoney()
    {
        throw new NotImplementedException();
    }
}
