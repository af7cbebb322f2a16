/// <summary>
/// Loads the goods table into its Shop, ticks the goods' effects five times a second, and has the
/// goods restore their effects once the saved game is loaded.
/// </summary>
public class ShopModule : GameModule
{
    static ShopModule s_instance;
    public static ShopModule Instance { get { return s_instance; } }

    public Shop Shop { get; private set; }

    void Awake()
    {
        s_instance = this;
        ModuleMgr.Instance.Register(Instance);
    }

    void Start()
    {
        InvokeRepeating("UpdateShop", 0.0f, 0.2f);
    }

    public override void OnLoad()
    {
        Shop = new Shop();
        Shop.Load("chaos", "goods_cfg");
        Shop.StartListenEvents();

        // The save sets the goods' state (LoadSaveImpl) before the player's data, which comes last.
        PlayerDataMgr.onUserDataLoaded += HandleOnUserDataLoaded;
    }

    public override void OnRelease()
    {
        PlayerDataMgr.onUserDataLoaded -= HandleOnUserDataLoaded;
        if (Shop != null)
        {
            Shop.StopListenEvents();
            Shop = null;
        }
    }

    void HandleOnUserDataLoaded()
    {
        if (Shop != null)
        {
            Shop.Init();
        }
    }

    void UpdateShop()
    {
        if (Shop != null)
        {
            Shop.UpdateEffect();
        }
    }
}
