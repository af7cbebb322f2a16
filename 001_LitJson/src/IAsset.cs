/// <summary>
/// A config table that loads itself from an asset of a bundle.
/// </summary>
public interface IAsset
{
    bool Load(string bundleName, string assetName);
}
