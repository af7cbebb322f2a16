// Placeholder until issue 9: the module that loads the IAP items table into purchaseItemsCfg.

public class IAPModule : GameModule
{
    public static IAPItemsCfg purchaseItemsCfg { get; private set; }

    public override void OnLoad()
    {
        throw new System.NotImplementedException();
    }

    public override void OnRelease()
    {
        throw new System.NotImplementedException();
    }
}
