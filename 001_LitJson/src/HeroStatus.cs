// Placeholder until issue 5: a hero's level-up, unlock, bonus unlock and evolve rules, its cost and DPS.

/// <summary>
/// What the next press of a hero's level-up button does, with its cost and DPS gain.
/// </summary>
public class HeroStatus
{
    public enum State
    {
        DoNothing,
        UnlockHero,
        LevelUpHero,
        UnlockHeroSkill,
        EvolveHero,
    }

    // Empty for now: every Hero builds one, so throwing here would stop the heroes being created.
    public HeroStatus(Hero hero)
    {
    }

    public void Calculate(HeroLevelUpType levelUpType)
    {
        throw new System.NotImplementedException();
    }

    public bool DoIt()
    {
        throw new System.NotImplementedException();
    }

    public State GetState()
    {
        throw new System.NotImplementedException();
    }

    public double GetCost()
    {
        throw new System.NotImplementedException();
    }

    public double GetDPS()
    {
        throw new System.NotImplementedException();
    }

    public double GetDtDPS()
    {
        throw new System.NotImplementedException();
    }

    public bool HasEnoughMoney()
    {
        throw new System.NotImplementedException();
    }

    public bool ShouldShowNew()
    {
        throw new System.NotImplementedException();
    }
}
