// Stand-in for NGUI: UIGrid and UITable, which place their active children.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Places the active children in rows of maxPerLine (0 = one row), cellWidth by cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;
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

    public virtual void Reposition()
    {
        int x = 0;
        int y = 0;
        foreach (Transform child in UITable.ActiveChildren(transform))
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

/// <summary>Places the active children one after another by their widget sizes, in rows of columns (0 = one row).</summary>
public class UITable : MonoBehaviour
{
    public int columns = 0;
    public Vector2 padding = Vector2.zero;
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

    public virtual void Reposition()
    {
        float x = 0f;
        float y = 0f;
        float rowHeight = 0f;
        int column = 0;
        foreach (Transform child in ActiveChildren(transform))
        {
            UIWidget widget = child.GetComponent<UIWidget>();
            float w = widget != null ? widget.width : 0f;
            float h = widget != null ? widget.height : 0f;
            child.localPosition = new Vector3(x + padding.x, y - padding.y, child.localPosition.z);
            x += w + padding.x * 2f;
            if (h + padding.y * 2f > rowHeight) rowHeight = h + padding.y * 2f;
            if (++column >= columns && columns > 0)
            {
                column = 0;
                x = 0f;
                y -= rowHeight;
                rowHeight = 0f;
            }
        }
    }

    internal static List<Transform> ActiveChildren(Transform parent)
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
