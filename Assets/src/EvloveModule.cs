/// <summary>
/// Loads the evolve table, fills EvloveMgr from it and makes EvloveStatus. OnLoad runs again after a
/// prestige (UILottery), once the manager's items are cleared.
/// </summary>
public class EvloveModule : GameModule
{
    private static EvloveModule m_instance;
    public static EvloveModule Instance{ get{ return m_instance; } }

    public EvloveCfg EvloveCfg { get; private set; }
    public EvloveMgr EvloveMgr { get; private set; }

    private void Awake()
    {
        m_instance = this;
        ModuleMgr.Instance.Register(m_instance);
    }

    public override void OnLoad()
    {
        EvloveCfg = new EvloveCfg();
        EvloveCfg.Load("chaos", "evolve_cfg");

        if( EvloveMgr == null )
        {
            EvloveMgr = new EvloveMgr();
        }
        EvloveMgr.AddItems(EvloveCfg);

        EvloveStatus.Create();
    }

    public override void OnRelease()
    {
        EvloveCfg = null;
        EvloveMgr = null;
        EvloveStatus.Release();
    }
}
