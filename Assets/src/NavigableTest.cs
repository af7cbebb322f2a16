/*
 * Clicking this object enters navigation group groupIndex in the current navigation manager.
 */
using UnityEngine;

public class NavigableTest : MonoBehaviour
{
    public int groupIndex = 1;
    
    void OnClick()
    {
        TUIScreenMgr.Instance.CurrentNaviMgr.EnterGroup(groupIndex);
    }
}
