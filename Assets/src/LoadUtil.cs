using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loading helpers over Resources.
/// </summary>
public static class LoadUtil
{
    /// <summary>
    /// Instantiates the prefab at Resources path under parent, with its local position, rotation
    /// and scale reset; null (logged) when the prefab is missing.
    /// </summary>
    public static GameObject LoadPrefab(string path, Transform parent)
    {
        GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
        if (prefab == null)
        {
            CLog.LogError("LoadPrefab: prefab not found: " + path);
            return null;
        }

        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// The trimmed non-empty lines of the text asset at Resources path; null when it is missing.
    /// </summary>
    public static List<string> ReadLinesFromTxtFile(string path)
    {
        TextAsset textAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (textAsset == null)
        {
            return null;
        }

        List<string> lines = new List<string>();
        string[] parts = textAsset.text.Split(new char[]{ '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string part in parts)
        {
            string line = part.Trim();
            if (line.Length > 0)
            {
                lines.Add(line);
            }
        }
        return lines;
    }
}
