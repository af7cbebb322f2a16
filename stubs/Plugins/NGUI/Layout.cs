// Stand-in for NGUI: UIGrid and UITable, which place their active children.
using System.Collections.Generic;
using UnityEngine;

/// <summary>NGUI's base of UIGrid and UITable: repositions at Start and on the Update after repositionNow is set.</summary>
public abstract class UIWidgetContainer : MonoBehaviour
{
    public bool repositionNow = false;

    protected void Start()
    {
        Reposition();
    }

    protected void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public abstract void Reposition();

    protected static List<Transform> ActiveChildren(Transform parent)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }
}

/// <summary>Places the active children in rows of maxPerLine (0 = one row), cellWidth by cellHeight apart.</summary>
public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;

    public override void Reposition()
    {
        int x = 0;
        int y = 0;
        foreach (Transform child in ActiveChildren(transform))
        {
            child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

/// <summary>Places the active children in one row, one after another by their widget widths.</summary>
public class UITable : UIWidgetContainer
{
    public override void Reposition()
    {
        float x = 0f;
        foreach (Transform child in ActiveChildren(transform))
        {
            UIWidget widget = child.GetComponent<UIWidget>();
            child.localPosition = new Vector3(x, 0f, child.localPosition.z);
            x += widget != null ? widget.width : 0f;
        }
    }
}
