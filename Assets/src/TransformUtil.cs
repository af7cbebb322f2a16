using UnityEngine;

/// <summary>
/// Transform and hierarchy helpers.
/// </summary>
public static class TransformUtil
{
    /// <summary>
    /// Detaches and destroys every child, so childCount is 0 at once although the objects go at the
    /// end of the frame.
    /// </summary>
    public static void ClearChildren(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Instantiates the template under parent with the template's local position, rotation and
    /// scale, and returns the copy.
    /// </summary>
    public static GameObject CopyTo(GameObject parent, GameObject template)
    {
        GameObject copy = Object.Instantiate(template);
        Transform t = copy.transform;
        t.parent = parent.transform;
        t.localPosition = template.transform.localPosition;
        t.localRotation = template.transform.localRotation;
        t.localScale = template.transform.localScale;
        return copy;
    }

    /// <summary>
    /// Sets the alpha of the NGUI widget on trans, and with recursive of every widget below it too.
    /// </summary>
    public static void SetAlpha(Transform trans, bool recursive, float alpha)
    {
        if (recursive)
        {
            UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>(true);
            foreach (UIWidget widget in widgets)
                widget.alpha = alpha;
        }
        else
        {
            UIWidget widget = trans.GetComponent<UIWidget>();
            if (widget != null)
                widget.alpha = alpha;
        }
    }

    /// <summary>
    /// Sets the layer of trans, and with recursive of all its descendants.
    /// </summary>
    public static void SetLayer(Transform trans, int layer, bool recursive)
    {
        trans.gameObject.layer = layer;
        if (!recursive)
            return;

        for (int i = 0; i < trans.childCount; i++)
            SetLayer(trans.GetChild(i), layer, true);
    }

    public static void SetLocalScaleX(Transform trans, float x)
    {
        Vector3 scale = trans.localScale;
        scale.x = x;
        trans.localScale = scale;
    }

    /// <summary>
    /// Converts a point from the local space of from into the local space of to.
    /// </summary>
    public static Vector3 TransformPoint(Transform from, Vector3 point, Transform to)
    {
        Vector3 world = from.TransformPoint(point);
        return to.InverseTransformPoint(world);
    }
}
