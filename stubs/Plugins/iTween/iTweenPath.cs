// Stand-in for iTween Visual Editor's iTweenPath: named lists of world-space nodes that iTweenEvent finds by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    private static readonly List<iTweenPath> s_paths = new List<iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3> { Vector3.zero, Vector3.zero };

    /// <summary>
    /// The path whose current pathName matches (case-insensitive), or null.
    /// </summary>
    internal static iTweenPath Find(string name)
    {
        foreach (iTweenPath path in s_paths)
        {
            if (path != null && string.Equals(path.pathName, name, StringComparison.OrdinalIgnoreCase))
            {
                return path;
            }
        }
        return null;
    }

    void OnEnable()
    {
        if (!s_paths.Contains(this))
        {
            s_paths.Add(this);
        }
    }

    void OnDestroy()
    {
        s_paths.Remove(this);
    }
}
