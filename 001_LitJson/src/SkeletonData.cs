// Placeholder until issue 12: an aniform's skeleton asset, giving the bone transform for an effect anchor.
using UnityEngine;

public class SkeletonData : ScriptableObject
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }

    public Transform GetAnchorPointTransform(GameObject role, SkeletonAnchorPosition position)
    {
        throw new System.NotImplementedException();
    }
}
