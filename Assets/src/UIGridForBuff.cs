using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The grid of buff icons: the active children in one row centred on the grid, so a changing
/// number of buffs stays centred.
/// </summary>
public class UIGridForBuff : UIGrid
{
    public override void Reposition()
    {
        List<Transform> children = ActiveChildren(transform);

        float left = -cellWidth * (children.Count - 1) * 0.5f;
        for (int i = 0; i < children.Count; i++)
        {
            Transform child = children[i];
            child.localPosition = new Vector3(left + cellWidth * i, 0f, child.localPosition.z);
        }
    }
}
