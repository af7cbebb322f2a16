/// <summary>
/// What an IAP items row does; parsed case-sensitively from its type column (IAPItems.GetCrystalType).
/// </summary>
public enum IAPFunctionType
{
    CrystalPackage,
    FacebookShare,
}
