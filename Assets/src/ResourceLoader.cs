using UnityEngine;

/// <summary>
/// Instantiates a model under the root it is given, at the root's origin, named as its prefab.
/// </summary>
public static class ResourceLoader
{
    public static GameObject Load(Transform root, string path)
    {
        GameObject go = LoadUtil.LoadPrefab(path, root);
        if (go != null)
        {
            go.name = path.Substring(path.LastIndexOf('/') + 1);
        }
        return go;
    }
}
