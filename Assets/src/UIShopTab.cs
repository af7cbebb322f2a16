using UnityEngine;

/// <summary>The shop tab: lists the goods on sale (UIStoreGoodInfo.CreatGoodsItem) each time it shows.</summary>
public class UIShopTab : MonoBehaviour
{
    public GameObject root;
    public GameObject goodsItem;

    void OnEnable()
    {
        UIStoreGoodInfo.CreatGoodsItem(root, goodsItem);
    }
}
