/// <summary>
/// The module of the evolve stage: where EvloveStatus and the effects find EvolveStageMgr.
/// </summary>
public class EvolveChangeModule : GameModule
{
    private static EvolveChangeModule m_instance;
    public static EvolveChangeModule Instance{ get{ return m_instance; } }

    public EvolveStageMgr evolveStageMgr;

    private void Awake()
    {
        m_instance = this;
        ModuleMgr.Instance.Register(m_instance);
    }

    // The stage holds nothing to load: its model is loaded for each evolve.
    public override void OnLoad()
    {
    }

    public override void OnRelease()
    {
    }
}
