/// <summary>
/// Currencies. GameEconomic indexes its 3-slot wallet with SoftCurrency, HardCurrency and DNA, so
/// they are 0..2; Soft, Gold and Money are older names of SoftCurrency (credits). Parsed
/// case-insensitively from the goods buyResType column.
/// </summary>
public enum EconomicType
{
    SoftCurrency = 0,
    HardCurrency = 1,
    DNA = 2,
    RealCurrency = 3,

    Soft = SoftCurrency,
    Gold = SoftCurrency,
    Money = SoftCurrency,
}
