using System;
using System.Collections.Generic;

/// <summary>
/// The store's products and the crystal purchases. A store product is named after its IAP item:
/// item 3 is "crystal_pack_3". Only a purchase the store answers paid adds the item's crystals.
/// </summary>
public static class IAPMgr
{
    private const string PRODUCT_ID_PREFIX = "crystal_pack_";

    public static event Action onIapPurchaseStateChanged;

    public static bool purchasing { get; private set; }

    private static List<ItemInfo> m_items = new List<ItemInfo>();

    /// <summary>
    /// Takes the store's product list; called by IAPModule once the IAP items are loaded.
    /// </summary>
    public static void Init()
    {
        m_items.Clear();
        foreach (StoreBilling.Product product in StoreBilling.GetProducts())
        {
            ItemInfo item = new ItemInfo();
            item.productId = product.productId;
            item.localizedPrice = product.price;
            m_items.Add(item);
        }
        purchasing = false;

        StoreBilling.onPurchaseFinished -= HandleOnPurchaseFinished;
        StoreBilling.onPurchaseFinished += HandleOnPurchaseFinished;
    }

    /// <summary>
    /// Null when the store has no product for the IAP item (the Facebook share has none).
    /// </summary>
    public static ItemInfo FindPurchaseItem(int id)
    {
        string productId = PRODUCT_ID_PREFIX + id;
        return m_items.Find(item => item.productId == productId);
    }

    /// <summary>
    /// purchasing stays true until the store answers.
    /// </summary>
    public static void Purchase(string productId)
    {
        SetPurchasing(true);
        StoreBilling.Purchase(productId);
    }

    private static void HandleOnPurchaseFinished(string productId, bool paid)
    {
        SetPurchasing(false);
        if (!paid)
        {
            CLog.Log("IAPMgr: " + productId + " not paid");
            return;
        }

        IAPItems item = FindIAPItem(productId);
        if (item == null)
        {
            CLog.LogError("IAPMgr: no IAP item for " + productId);
            return;
        }
        GameEconomic.AddHardCurrency(item.crystalCount);
        if (item.RemoveAd)
        {
            ADModule.Instance.CloseBannerADAndInterstitialAD();
        }
        CLog.Log("IAPMgr: " + productId + " paid, " + item.crystalCount + " crystals");
    }

    private static IAPItems FindIAPItem(string productId)
    {
        IAPItems[] items = IAPModule.purchaseItemsCfg.items;
        for (int i = 0; i < items.Length; i++)
        {
            if (PRODUCT_ID_PREFIX + items[i].id == productId)
            {
                return items[i];
            }
        }
        return null;
    }

    private static void SetPurchasing(bool value)
    {
        purchasing = value;
        if (onIapPurchaseStateChanged != null)
        {
            onIapPurchaseStateChanged();
        }
    }
}
