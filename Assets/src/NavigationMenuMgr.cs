/*
 * Holds the navigation tabs and turns a change of selected tab into a slide between their screens.
 * A selection change is queued as a TransitionEvent; the event manager later calls Transit, which
 * stores the pair and defers DoTransition through Invoke. DoTransition reports the pair through
 * OnTransitionStart, then slides the old screen out and the new one in: leftward when the new tab
 * has a higher index, rightward when lower. The lookups map between screens, item indexes and each
 * item's NewSwitchScreen by a linear search over the items.
 */
using System;
using UnityEngine;
using static UIObjects;

/// <summary>
/// Tween settings for the tab focus animations, read by NavigationMenuItem.
/// </summary>
[System.Serializable]
public class NavigationMenuItemEffectCfg
{
    public iTween.EaseType easeType = iTween.EaseType.linear;

    public float labelScaleMin = 0.01f, labelScaleMax = 1f;

    public float roundScaleMin = 0.01f, roundScaleMax = 0.8f;

    public float duration = 0.3f;
}

public class NavigationMenuMgr : TUIItemSet
{
    public enum Type
    {
        MOVE_OUT_R2L,
        MOVE_IN_R2L,
        MOVE_OUT_L2R,
        MOVE_IN_L2R,
    }

    public NavigationMenuItemEffectCfg effectCfg;

    /// <summary>
    /// Slide positions and timing, read by each NewSwitchScreen through its menuMgr.
    /// </summary>
    public NewSwitchScreenCfg switchCfg;

    public event Action<UIScreen, UIScreen> OnTransitionStart;

    /// <summary>
    /// Set by Transit and read when DoTransition runs; a second Transit before then replaces the
    /// pair.
    /// </summary>
    TUIItem m_tmpPrevItem;
    TUIItem m_tmpCurItem;

    private void DoTransition()
    {
        TUIItem prevItem = m_tmpPrevItem;
        TUIItem curItem = m_tmpCurItem;

        NavigationMenuItem prevMenuItem = prevItem as NavigationMenuItem;
        NavigationMenuItem curMenuItem = curItem as NavigationMenuItem;

        if (prevMenuItem == null || curMenuItem == null)
            return;

        if (prevMenuItem == curMenuItem)
            return;

        NewSwitchScreen prevScreenTransition = prevMenuItem.GetTransition();
        NewSwitchScreen curScreenTransition = curMenuItem.GetTransition();

        // No slide happens if the target screen is already shown.
        if (TUIScreenMgr.Instance.IsScreenShown(curScreenTransition.screen))
        {
            return;
        }

        // Example: moving from tab 1 to tab 2 slides both screens to the left, so the new screen
        // comes in from the right side.
        if (curMenuItem.Index > prevMenuItem.Index)
        {
            if (OnTransitionStart != null)
            {
                OnTransitionStart(prevScreenTransition.screen, curScreenTransition.screen);
            }

            prevScreenTransition.MoveOutShow(NewSwitchScreen.Direction.ToLeft);

            curScreenTransition.MoveInShow(NewSwitchScreen.Direction.ToLeft);
        }
        else if (curMenuItem.Index < prevMenuItem.Index)
        {
            if (OnTransitionStart != null)
            {
                OnTransitionStart(prevScreenTransition.screen, curScreenTransition.screen);
            }

            prevScreenTransition.MoveOutShow(NewSwitchScreen.Direction.ToRight);

            curScreenTransition.MoveInShow(NewSwitchScreen.Direction.ToRight);
        }
    }

    protected override void DoWhenItemSelected(TUIItem prevItem, TUIItem curItem)
    {
        //将切换操作入队
        TransitionEvent e = new TransitionEvent(prevItem, curItem);
        TransitionEventMgr.Instance.AddEvent(e);//在TransitionEventMgr里面，才调用Transit
    }

    public void Transit(TUIItem prevItem, TUIItem curItem)
    {
        m_tmpPrevItem = prevItem;
        m_tmpCurItem = curItem;
        // A zero-delay Invoke runs DoTransition through Unity's invoke scheduling instead of
        // inline.
        Invoke("DoTransition", 0.0f);
    }

    public void Enter(UIScreen screen)
    {
        InitItems(false);

        // The entry screen is placed at the origin without a slide, and then its tab is clicked.
        NewSwitchScreen transiton = GetTransition(screen);
        transiton.LocateShow();
        int itemIndex = ScreenToItemIndex(screen);
        GetItem(itemIndex).CallOnClick(false);
    }

    public NewSwitchScreen GetTransition(UIScreen screen)
    {
        for (int i = 0; i < Count; i++)
        {
            NavigationMenuItem item = GetItem(i) as NavigationMenuItem;
            NewSwitchScreen transition = item.GetTransition();

            if (transition.screen == screen)
            {
                return transition;
            }
        }

        return null;
    }

    public int ScreenToItemIndex(UIScreen screen)
    {
        for (int i = 0; i < Count; i++)
        {
            NavigationMenuItem item = GetItem(i) as NavigationMenuItem;
            NewSwitchScreen transition = item.GetTransition();

            if (transition.screen == screen)
            {
                return i;
            }
        }

        // Screens with no matching tab give INVALID_ITEM_INDEX; GetTransition returns null in the
        // same case.
        return TUIItemSet.INVALID_ITEM_INDEX;
    }

    public UIScreen ItemIndexToScreen(int index)
    {
        NavigationMenuItem item = GetItem(index) as NavigationMenuItem;
        NewSwitchScreen transition = item.GetTransition();

        return transition.screen;
    }

    public UIScreen GetCurScreen()
    {
        int index = GetCurrentItemIndex();
        UIScreen screen = ItemIndexToScreen(index);
        return screen;
    }
}
