// Placeholder until issue 9: the store's products and the crystal purchases through the store stand-in.
using System;

public static class IAPMgr
{
    public static event Action onIapPurchaseStateChanged;

    public static bool purchasing { get; private set; }

    public static ItemInfo FindPurchaseItem(int id)
    {
        throw new System.NotImplementedException();
    }

    public static void Purchase(string productId)
    {
        throw new System.NotImplementedException();
    }
}
