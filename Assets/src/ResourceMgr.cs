using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Assets by bundle and name. A bundle loaded by LoadAssetBundle answers first; an asset it does not
/// hold, or a bundle not loaded, comes from Resources/&lt;bundle&gt;/&lt;asset&gt; ("Resources" itself
/// names the Resources folder). A bundle stays loaded while any tag that loaded it holds it.
/// </summary>
public static class ResourceMgr
{
    private const string RESOURCES_BUNDLE = "Resources";

    private class LoadedBundle
    {
        public AssetBundle bundle;
        public HashSet<string> tags = new HashSet<string>();
    }

    private static Dictionary<string, LoadedBundle> s_bundles = new Dictionary<string, LoadedBundle>();

    public static Object Load(string bundleName, string assetName, Type type)
    {
        LoadedBundle loaded;
        if (s_bundles.TryGetValue(bundleName, out loaded))
        {
            Object asset = loaded.bundle.LoadAsset(assetName, type);
            if (asset != null)
                return asset;
        }

        string path = bundleName == RESOURCES_BUNDLE ? assetName : bundleName + "/" + assetName;
        return Resources.Load(path, type);
    }

    public static Object Load(string bundleName, string assetName)
    {
        return Load(bundleName, assetName, typeof(Object));
    }

    /// <summary>
    /// Downloads the bundle from where ResourceUpdater's manifest places it, unless it is loaded.
    /// </summary>
    public static IEnumerator LoadAssetBundle(string bundleName, string tag)
    {
        LoadedBundle loaded;
        if (!s_bundles.TryGetValue(bundleName, out loaded))
        {
            int version;
            uint crc;
            string url = ResourceUpdater.GetAssetUrl(bundleName, out version, out crc);
            WWW www = (version == 0 && crc == 0) ? new WWW(url) : WWW.LoadFromCacheOrDownload(url, version, crc);
            yield return www;

            AssetBundle bundle = string.IsNullOrEmpty(www.error) ? www.assetBundle : null;
            if (bundle == null)
            {
                CLog.LogError("ResourceMgr: bundle [" + bundleName + "] not loaded from " + url + ": " + www.error);
                www.Dispose();
                yield break;
            }
            www.Dispose();

            // Another load of the same bundle may have finished meanwhile.
            if (!s_bundles.TryGetValue(bundleName, out loaded))
            {
                loaded = new LoadedBundle();
                loaded.bundle = bundle;
                s_bundles.Add(bundleName, loaded);
            }
        }
        loaded.tags.Add(tag);
    }

    public static void UnloadAssetBundle(string bundleName, string tag)
    {
        LoadedBundle loaded;
        if (!s_bundles.TryGetValue(bundleName, out loaded))
            return;

        loaded.tags.Remove(tag);
        if (loaded.tags.Count == 0)
        {
            loaded.bundle.Unload(false);
            s_bundles.Remove(bundleName);
        }
    }
}
