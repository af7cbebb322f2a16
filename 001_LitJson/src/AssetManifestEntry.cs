// Placeholder until issue 11: one asset bundle of the resource manifest, and the manifest parser.
using System;

public class AssetManifestEntry
{
    public string asset;
    public uint crc;
    public int version;
    public long size;

    public static AssetManifestEntry[] Load(string content)
    {
        throw new NotImplementedException();
    }
}
