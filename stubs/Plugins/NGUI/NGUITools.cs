// Stand-in for NGUI: NGUITools, NGUIMath, NGUIText, UICamera, UIDrawCall and SpringPanel.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of prefab under parent, on the parent's layer, at local position zero and scale one.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>Detaches and destroys every child, so the parent counts none at once.</summary>
    public static void DestroyChildren(Transform t)
    {
        if (t == null) return;
        while (t.childCount > 0)
        {
            Transform child = t.GetChild(0);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>No audio in the stand-in.</summary>
    public static AudioSource PlaySound(AudioClip clip)
    {
        return null;
    }
}

public static class NGUIMath
{
    /// <summary>The bounds of the local positions of content's children (zero size without children).</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        if (content == null || content.childCount == 0) return new Bounds(Vector3.zero, Vector3.zero);
        Vector3 min = content.GetChild(0).localPosition;
        Vector3 max = min;
        for (int i = 1; i < content.childCount; i++)
        {
            Vector3 p = content.GetChild(i).localPosition;
            min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
            max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
    }
}

public class UICamera : MonoBehaviour
{
    /// <summary>No UI geometry exists, so nothing is hit.</summary>
    public static bool Raycast(Vector3 inPos)
    {
        return false;
    }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        SoftClip,
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
}
