// Placeholder until issue 3: assets from the loaded bundles or Resources, and the bundle load/unload coroutines.
using System;
using System.Collections;
using Object = UnityEngine.Object;

public static class ResourceMgr
{
    public static Object Load(string bundleName, string assetName, Type type)
    {
        throw new System.NotImplementedException();
    }

    public static Object Load(string bundleName, string assetName)
    {
        throw new System.NotImplementedException();
    }

    public static IEnumerator LoadAssetBundle(string bundleName, string tag)
    {
        throw new System.NotImplementedException();
    }

    public static void UnloadAssetBundle(string bundleName, string tag)
    {
        throw new System.NotImplementedException();
    }
}
