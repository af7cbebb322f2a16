// Placeholder until issue 9: the goods on sale, by index and by the effect in use.

public class Shop
{
    public int Count
    {
        get { throw new System.NotImplementedException(); }
    }

    public Goods GetByIndex(int index)
    {
        throw new System.NotImplementedException();
    }

    public Goods FindUsingGoods(Goods.EffectType effectType)
    {
        throw new System.NotImplementedException();
    }
}
