/// <summary>
/// A config table that loads itself from an asset of a bundle (each declares its own
/// Load(bundleName, assetName); nothing calls it through the interface).
/// </summary>
public interface IAsset
{
}
