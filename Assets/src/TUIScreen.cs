using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Added by TUIScreenMgr to the main element of the top screen: the screen's focus manager, its
/// navigation groups and its own key bindings.
/// </summary>
public class TUIScreen : MonoBehaviour
{
    public TUIFocusMgr focusMgr;

    public UINavigableScreen naviMgr;

    public List<TUIKey> keys;

    /// <summary>
    /// Every screen gets a focus manager of its own; the navigation groups are used when the
    /// screen has them.
    /// </summary>
    public void AutoSetFocusMgr()
    {
        if (focusMgr == null)
        {
            focusMgr = GetComponent<TUIFocusMgr>();
            if (focusMgr == null)
                focusMgr = gameObject.AddComponent<TUIFocusMgr>();
        }

        if (naviMgr == null)
            naviMgr = GetComponent<UINavigableScreen>();
    }

    public TUIFocusable GetCurrentFocusedItem()
    {
        if (focusMgr == null)
            return null;
        return focusMgr.GetCurrentFocusedItem();
    }

    public void SetCurrentFocusedItem(TUIFocusable item)
    {
        if (focusMgr != null)
            focusMgr.SetCurrentFocusedItem(item);
    }

    /// <summary>
    /// True when one of the screen's keys went down this frame and sent its message.
    /// </summary>
    public bool DealKeys()
    {
        if (keys == null)
            return false;

        foreach (TUIKey key in keys)
        {
            if (key != null && key.DealKey())
                return true;
        }
        return false;
    }
}
