using System;
using System.Collections.Generic;
using FileHelpers;
using UnityEngine;

/// <summary>
/// An aniform's skeleton: the bone (a path under the model) of each effect anchor.
/// </summary>
public class SkeletonData : ScriptableObject
{
    /// <summary>
    /// One anchor; also a row of a skeleton table.
    /// </summary>
    [Serializable]
    [DelimitedRecord(",")]
    [IgnoreFirst]
    [IgnoreEmptyLines]
    public class Anchor
    {
        public SkeletonAnchorPosition position;
        public string bone;
    }

    public Anchor[] anchors;

    private Dictionary<SkeletonAnchorPosition, string> m_bones;

    /// <summary>
    /// Must run before GetAnchorPointTransform; the first bone given for an anchor wins.
    /// </summary>
    public void Init()
    {
        m_bones = new Dictionary<SkeletonAnchorPosition, string>();
        foreach (Anchor anchor in anchors)
        {
            if (!m_bones.ContainsKey(anchor.position))
            {
                m_bones.Add(anchor.position, anchor.bone);
            }
        }
    }

    /// <summary>
    /// The anchor's bone under role; the role itself when the anchor has no bone or the model lacks it.
    /// </summary>
    public Transform GetAnchorPointTransform(GameObject role, SkeletonAnchorPosition position)
    {
        string bone;
        if (m_bones.TryGetValue(position, out bone))
        {
            Transform boneTrans = role.transform.Find(bone);
            if (boneTrans != null)
            {
                return boneTrans;
            }
        }
        return role.transform;
    }
}
