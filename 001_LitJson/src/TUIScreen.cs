// Placeholder until issue 13: the focus and navigation managers of one screen and its key bindings.
using System;
using UnityEngine;

public class TUIScreen : MonoBehaviour
{
    public TUIFocusMgr focusMgr;

    public UINavigableScreen naviMgr;

    public void AutoSetFocusMgr()
    {
        throw new NotImplementedException();
    }

    public TUIFocusable GetCurrentFocusedItem()
    {
        throw new NotImplementedException();
    }

    public void SetCurrentFocusedItem(TUIFocusable item)
    {
        throw new NotImplementedException();
    }

    public bool DealKeys()
    {
        throw new NotImplementedException();
    }
}
