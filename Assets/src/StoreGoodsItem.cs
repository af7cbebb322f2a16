using UnityEngine;

/// <summary>
/// A shop row showing one goods item; its buy button calls Buy. The price follows the goods'
/// status, since resetting the specials costs its price for each special cooling down.
/// </summary>
public class StoreGoodsItem : MonoBehaviour
{
    public UIStoreGoodInfo goodInfo;

    private Goods m_goods;

    public void InitUI(Goods goods)
    {
        m_goods = goods;
        goodInfo.SetUI(goods);
    }

    public void OnEnable()
    {
        Goods.onGoodsStatusChanged += OnGoodsStatusChanged;
    }

    public void OnDisable()
    {
        Goods.onGoodsStatusChanged -= OnGoodsStatusChanged;
    }

    public void OnGoodsStatusChanged()
    {
        if (m_goods != null)
        {
            goodInfo.UpdatePrice(m_goods.Price);
        }
    }

    /// <summary>
    /// Buys only goods that are valid now (not sold out, not in use or cooling down); short of
    /// crystals, the crystal purchase dialog opens and nothing is bought.
    /// </summary>
    public void Buy()
    {
        if (m_goods == null || !m_goods.IsValid())
        {
            return;
        }

        if (!m_goods.HasEnoughMoney())
        {
            if (m_goods.BuyResType == EconomicType.HardCurrency)
            {
                TUIScreenMgr.Instance.PopUpScreen(UIObjects.UIScreen.DialogCrystalPurchase, true);
            }
            return;
        }

        m_goods.Buy();
    }
}
