using UnityEngine;

/// <summary>
/// Instantiates a model under the root it is given, at the root's origin.
/// </summary>
public static class ResourceLoader
{
    public static GameObject Load(Transform root, string path)
    {
        GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
        if (prefab == null)
        {
            CLog.LogError("ResourceLoader: model not found: " + path);
            return null;
        }

        GameObject go = Object.Instantiate(prefab) as GameObject;
        go.name = prefab.name;
        Transform t = go.transform;
        t.parent = root;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return go;
    }
}
