using FileHelpers;

/// <summary>
/// One asset bundle of the resource manifest: a CSV with a header row and one row a bundle
/// (asset,crc,version,size), the same text in Resources/buildin_manifest, in the asset server's
/// manifest.ab (TextAsset android_manifest) and in PlayerPrefs ManifestContent.
/// </summary>
[IgnoreFirst]
[IgnoreEmptyLines]
[DelimitedRecord(",")]
public class AssetManifestEntry
{
    public string asset;
    public uint crc;
    public int version;
    public long size;

    /// <summary>
    /// The entries of the manifest text; null when a row does not read.
    /// </summary>
    public static AssetManifestEntry[] Load(string content)
    {
        try
        {
            FileHelperEngine engine = new FileHelperEngine(typeof(AssetManifestEntry));
            return engine.ReadString(content) as AssetManifestEntry[];
        }
        catch (FileHelpersException)
        {
            return null;
        }
    }

    public override string ToString()
    {
        return asset + " (crc " + crc + ", version " + version + ", " + size + " bytes)";
    }
}
