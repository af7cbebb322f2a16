// Placeholder until issue 9: the module that loads the goods table into its Shop and ticks the goods' effects.

public class ShopModule : GameModule
{
    public static ShopModule Instance { get; private set; }

    public Shop Shop { get; private set; }

    public override void OnLoad()
    {
        throw new System.NotImplementedException();
    }

    public override void OnRelease()
    {
        throw new System.NotImplementedException();
    }
}
