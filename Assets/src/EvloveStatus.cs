using System;

/// <summary>
/// The evolve twin of MonsterLevelUp, behind the same button. The evolve takes the place of
/// unlocking the special that the next evolve row names: it is due once the aniform reaches that
/// special's unlock level, costs that special's price and unlocks it. Calcualte caches the state
/// and cost, and DoIt spends using that cache.
/// </summary>
public class EvloveStatus
{
    public enum State
    {
        DoNothing,
        UnlockEvlove,
    }

    static EvloveStatus s_instance;
    public static EvloveStatus Instance { get { return s_instance; } }

    /// <summary>
    /// EvloveModule makes a new one at each load (a prestige loads again) and drops it at its release.
    /// </summary>
    public static void Create()
    {
        s_instance = new EvloveStatus();
    }

    public static void Release()
    {
        s_instance = null;
    }

    /// <summary>
    /// Fires when the evolve becomes due, so the button switches to it.
    /// </summary>
    public static Action onEvloveStart;

    private State m_state;
    private double m_cost;
    private int m_specialIndex;

    public bool Calcualte()
    {
        State state = State.DoNothing;
        m_cost = 0.0;

        AniformSpecialMgr specialMgr = AniformSpecialModule.Instance.SpecialMgr;
        EvloveMgr evloveMgr = EvloveModule.Instance.EvloveMgr;
        PlayerDataMgr player = PlayerDataMgr.Instance;
        if (specialMgr != null)
        {
            m_specialIndex = specialMgr.GetNextLockedSpecial();
            AniformSpecial special = specialMgr.GetByIndex(m_specialIndex);
            // At the last evolve level the special is unlocked as any other.
            if (special != null && evloveMgr.GetBySpecialIndex(m_specialIndex) != null
                && player.EvolveLevel <= evloveMgr.Count && player.monsterLevel >= special.UnlockLevel)
            {
                m_cost = Formular.Ceil(special.UnlockCost);
                state = State.UnlockEvlove;
            }
        }

        bool started = state == State.UnlockEvlove && m_state != State.UnlockEvlove;
        m_state = state;
        if (started && onEvloveStart != null)
        {
            onEvloveStart();
        }
        return m_state == State.UnlockEvlove;
    }

    /// <summary>
    /// Pays and starts the evolve stage, which evolves the aniform and unlocks the special.
    /// </summary>
    public void DoIt()
    {
        if (EvolveStageMgr.isEvolveing || m_state != State.UnlockEvlove || !HasEnoughMoney())
        {
            return;
        }

        GameEconomic.CostSoftCurrency(m_cost);
        m_state = State.DoNothing;
        EvolveChangeModule.Instance.evolveStageMgr.Evolve(m_specialIndex);
    }

    public double GetCost()
    {
        return m_cost;
    }

    public State GetState()
    {
        return m_state;
    }

    public bool HasEnoughMoney()
    {
        return GameEconomic.SoftCurrency >= m_cost;
    }
}
