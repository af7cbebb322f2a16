/// <summary>
/// A store product as the store reports it: its id and its price text in the local currency.
/// </summary>
public class ItemInfo
{
    public string productId;
    public string localizedPrice;
}
