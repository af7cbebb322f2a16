/*
 * Hook that NavigationBar looks up on its own object when enabled and hands its menu manager.
 */
using UnityEngine;
using static UIObjects;

public class NavigableBarAdditionalSettings : MonoBehaviour {

    public TUIItem item;

    public void Set(NavigationMenuMgr menuMgr)
    {
    }
}
