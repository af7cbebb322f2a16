/*
 * Shows the crystal shop dialog. Awake builds the item rows under root from itemPrefab and
 * publishes this component as the static Instance that the rows call into. While enabled, it
 * listens for currency changes to refresh the crystal label and for purchase-state changes to show
 * updateObj during a store purchase. OnDisable drops both handlers, so re-enabling never adds them
 * twice.
 */
using com.belnera.proto;
using UnityEngine;

public class DialogCrystalPurchase : MonoBehaviour
{
    public UILabel crystal;
    public GameObject updateObj;
    public GameObject root;
    public GameObject itemPrefab;

    private ItemInfo[] items;

    private static DialogCrystalPurchase m_instance;

    public static DialogCrystalPurchase Instance {
        get{ return m_instance; }
    }
	
    public void Awake ()
    {
        Init ();

        // Instance is set only after Init has built the rows, and a later dialog replaces it.
        m_instance = this;
    }


    public void OnEnable ()
    {
        NGUITools.SetActive (updateObj, IAPMgr.purchasing);

        DialogPopEffect.Instance.PopupEffect (gameObject);
        GameEconomic.onEconomicUpdate += OnHardCurrencyUpdate;
        IAPMgr.onIapPurchaseStateChanged += OnIapPurchaseStateChanged;
		
        crystal.text = GameEconomic.ModifyHardCurrency ();
    }

    public void OnDisable ()
    {
        GameEconomic.onEconomicUpdate -= OnHardCurrencyUpdate;
        IAPMgr.onIapPurchaseStateChanged -= OnIapPurchaseStateChanged;
    }

    public void CloseDialog ()
    {
        DialogPopEffect.Instance.PopupEffect (gameObject, CallBack);
    }

    public void CallBack ()
    {
        TUIScreenMgr.Instance.CloseCurrentScreen (false);
    }

    public void OnHardCurrencyUpdate (EconomicType type, double oldValue, double economicCount)
    {
        // DNA updates return at once; only HardCurrency changes refresh the label.
        if (type == EconomicType.DNA)
            return;

        if (type == EconomicType.HardCurrency) {
            crystal.text = GameEconomic.ModifyHardCurrency ();
        }
    }

    public void Init ()
    {
        UIPurchaseItemInfo.CreatPurchseItems (root, itemPrefab);
    }

    public void OnIapPurchaseStateChanged ()
    {
        NGUITools.SetActive (updateObj, IAPMgr.purchasing);
    }

    public void PurchaseItem (ItemInfo item)
    {
        // A null item is ignored, so a row without purchase info does nothing.
        if (item != null) {
            IAPMgr.Purchase (item.productId);
        }
    }

    public void OnAndroidBackPressed ()
    {
        CloseDialog ();
    }

}
