// Placeholder until issue 9: a shop row showing one goods item.
using System;
using UnityEngine;

public class StoreGoodsItem : MonoBehaviour
{
    public void InitUI(Goods goods)
    {
        throw new NotImplementedException();
    }
}
