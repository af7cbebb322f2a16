/// <summary>
/// What the next press of a hero's level-up button does, with its cost and DPS gain: the hero's
/// twin of MonsterLevelUp. Calculate caches the state, cost, target level and DPS, and DoIt spends
/// using that cache, so Calculate must run before DoIt (HeroMgr reruns it on every change).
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

    Hero m_hero;

    HeroSkill m_nextLockedSkill;
    int m_targetLevel;
    double m_cost;
    double m_addDPS;
    double m_dps;
    State m_state = State.DoNothing;

    public HeroStatus(Hero hero)
    {
        m_hero = hero;
    }

    /// <summary>
    /// A locked hero is unlocked to level 1. Then the hero levels up until it reaches the unlock
    /// level of its next locked skill, which must be unlocked first (an Evolve skill evolves the
    /// hero). At the cap of its evolve level with nothing left to unlock it does nothing.
    /// </summary>
    public void Calculate(HeroLevelUpType levelUpType)
    {
        HeroSkillTree skillTree = m_hero.GetSkillTree();
        m_nextLockedSkill = skillTree.GetByIndex(skillTree.GetNextLockedSkillIndex());

        int level = m_hero.Level;
        m_dps = m_hero.CalculateDPS();

        if (!m_hero.IsUnlocked())
        {
            m_targetLevel = 1;
            m_cost = m_hero.CalcuateUnlockCost();
            m_addDPS = m_hero.CalculateDPSAdded(0, 1);
            m_state = State.UnlockHero;
            return;
        }

        if (m_nextLockedSkill != null && level >= m_nextLockedSkill.UnlockLevel)
        {
            m_targetLevel = level;
            m_cost = m_hero.CalculateSkillUnlockCost(m_nextLockedSkill.UnlockLevel);
            m_addDPS = 0.0;
            m_state = m_nextLockedSkill.GetEffectType() == HeroSkill.EffectType.Evolve ? State.EvolveHero : State.UnlockHeroSkill;
            return;
        }

        m_targetLevel = CalculateTargetLevel(levelUpType);
        if (m_targetLevel <= level)
        {
            m_cost = 0.0;
            m_addDPS = 0.0;
            m_state = State.DoNothing;
            return;
        }

        m_cost = m_hero.CalculateLevelUpCost(level, m_targetLevel);
        m_addDPS = m_hero.CalculateDPSAdded(level, m_targetLevel);
        m_state = State.LevelUpHero;
    }

    /// <summary>
    /// Add_S goes to the unlock level of the next locked skill, or to the cap without one; every
    /// target is clamped to the cap of the current evolve level.
    /// </summary>
    int CalculateTargetLevel(HeroLevelUpType type)
    {
        int level = m_hero.Level;

        int delta = 1;
        if (type == HeroLevelUpType.Add_10)
        {
            delta = 10;
        }
        else if (type == HeroLevelUpType.Add_100)
        {
            delta = 100;
        }
        else if (type == HeroLevelUpType.Add_S)
        {
            if (m_nextLockedSkill != null)
            {
                delta = m_nextLockedSkill.UnlockLevel - level;
            }
            else
            {
                delta = Hero.CalculateMaxLevelOfEvolve(m_hero.EvolveLevel) - level;
            }
        }

        return m_hero.ClampLevel(level + delta);
    }

    /// <summary>
    /// Returns false without spending when the balance is short or there is nothing to do. The
    /// hero's events make HeroMgr recalculate the status afterwards.
    /// </summary>
    public bool DoIt()
    {
        if (!HasEnoughMoney())
        {
            return false;
        }

        if (m_state == State.UnlockHero || m_state == State.LevelUpHero)
        {
            GameEconomic.CostSoftCurrency(m_cost);
            m_hero.LevelUpTo(m_targetLevel);
        }
        else if (m_state == State.UnlockHeroSkill || m_state == State.EvolveHero)
        {
            GameEconomic.CostSoftCurrency(m_cost);
            m_nextLockedSkill.Unlock();
        }
        else
        {
            return false;
        }

        return true;
    }

    public State GetState()
    {
        return m_state;
    }

    public double GetCost()
    {
        return m_cost;
    }

    public double GetDPS()
    {
        return m_dps;
    }

    public double GetDtDPS()
    {
        return m_addDPS;
    }

    public bool HasEnoughMoney()
    {
        return GameEconomic.SoftCurrency >= m_cost;
    }

    /// <summary>
    /// The "new" marker: a shown, living hero whose unlock, bonus or evolve is affordable.
    /// </summary>
    public bool ShouldShowNew()
    {
        if (!m_hero.IsAppeared() || !m_hero.IsAlive())
        {
            return false;
        }

        if (m_state == State.DoNothing || m_state == State.LevelUpHero)
        {
            return false;
        }

        return HasEnoughMoney();
    }
}
