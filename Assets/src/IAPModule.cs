/// <summary>
/// Loads the IAP items (the crystal packs and the Facebook share) into purchaseItemsCfg and hands
/// the store's products to IAPMgr.
/// </summary>
public class IAPModule : GameModule
{
    public static IAPItemsCfg purchaseItemsCfg { get; private set; }

    void Awake()
    {
        ModuleMgr.Instance.Register(this);
    }

    public override void OnLoad()
    {
        purchaseItemsCfg = new IAPItemsCfg();
        purchaseItemsCfg.Load("chaos", "iap_items_cfg");
        IAPMgr.Init();
    }

    public override void OnRelease()
    {
        purchaseItemsCfg = null;
    }
}
