// Placeholder until issue 3: character models instantiated under the root they are given.
using UnityEngine;

public static class ResourceLoader
{
    public static GameObject Load(Transform root, string path)
    {
        throw new System.NotImplementedException();
    }
}
