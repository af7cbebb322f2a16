/*
 * Drives one navigation bar. When enabled, it enters the menu at the shared start screen,
 * refreshes the layout and re-enables UI operation. Each frame it steps the menu left or right on
 * controller input, but only while the current screen belongs to the current bar, with a 1.5
 * second cooldown between steps. It also exposes lookups and clicks by screen, and OnPrev/OnNext
 * for other input code such as swipes.
 */
using System;
using UnityEngine;
using static UIObjects;

public class NavigationBar : MonoBehaviour {
    private const double STEP_COOLDOWN_SECONDS = 1.5;

    public NavigationMenuMgr m_uiMenuMgr;
	public Type m_type;

	public enum Type
	{
        LabNavigationBar,
        ShopNavigationBar,
        LeaderBoardNavigationBar,
        SettingNavigationBar,
        AchievementNavigationBar,
    }

    public ButtonExitNavigationScreen m_btnBack;
    /// <summary>
    /// Static, so every bar enters at the same screen; it starts as UIScreen.NULL and is read on
    /// each enable.
    /// </summary>
    public static UIScreen m_initScreen = UIScreen.NULL;
    /// <summary>
    /// Starting at DateTime.MinValue lets the first step happen immediately.
    /// </summary>
    private DateTime coolTime = DateTime.MinValue;

    void OnEnable()
    {
        DoWhenEnable();

        // The optional settings component receives the menu manager before Enter runs.
        NavigableBarAdditionalSettings add = gameObject.GetComponent<NavigableBarAdditionalSettings>();
        if (add != null)
        {
            add.Set(m_uiMenuMgr);
        }

        // Enter lays out the start screen and clicks its item; Refresh follows so the table is
        // repositioned after that selection.
        m_uiMenuMgr.Enter(m_initScreen);
        Refresh();

        // Operation is re-enabled here and on disable, so input is not left locked by a
        // DisableOperation such as the one MoveOutShow performs.
        TUIScreenMgr.EnableOperation();
    }

    void OnDisable()
    {
        DoWhenDisable();

        TUIScreenMgr.EnableOperation();
    }

    private void DoWhenEnable()
    {
        switch (m_type)
        {
            case Type.LabNavigationBar:
                break;
            case Type.ShopNavigationBar:
                break;
            case Type.LeaderBoardNavigationBar:
                break;
            default:
                break;
        }
    }

    private void DoWhenDisable()
    {
        switch (m_type)
        {
            case Type.LabNavigationBar:
                break;
            case Type.ShopNavigationBar:
                break;
            case Type.LeaderBoardNavigationBar:
                break;
            default:
                break;
        }
    }

    void OnCurrentCharacterChanged()
    {
        Refresh();
    }
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        UIScreen toolBarScreen = TUIScreenMgr.Instance.CurrentNavigationBarScreen;
        UIScreen curScreen = TUIScreenMgr.Instance.GetCurrentScreen();
        // Steps only when the screen manager reports the current screen as an item of the current
        // navigation bar screen.
        if (TUIScreenMgr.Instance.IsNavigationBarItemScreen(toolBarScreen, curScreen))
        {
            //与TransitionEvent互斥
            if (DateTime.Now >= coolTime)
            {
                // The cooldown restarts only when a left or right key is held.
                if (ControllerMgr.GetButton(ControllerCommand.Right))
                {
                    coolTime = DateTime.Now.AddSeconds(STEP_COOLDOWN_SECONDS);
                    // With the 1.5 s cooldown, holding Right steps once immediately and then again
                    // every 1.5 s.
                    OnNext();
                }
                if (ControllerMgr.GetButton(ControllerCommand.Left))
                {
                    coolTime = DateTime.Now.AddSeconds(STEP_COOLDOWN_SECONDS);
                    OnPrev();
                }
            }
        }
    }

    private void Refresh()
    {
        m_uiMenuMgr.Refresh();
        UITable table = m_uiMenuMgr.gameObject.GetComponent<UITable>();
        if (table != null)
        {
            // repositionNow asks the NGUI table to lay out its children again.
            table.repositionNow = true;
        }
    }

    public NewSwitchScreen GetScreenTransition(UIScreen screen)
    {
        return m_uiMenuMgr.GetTransition(screen);
    }

    public void ClickItem(UIScreen screen)
    {
        int index = m_uiMenuMgr.ScreenToItemIndex(screen);
        // Screens with no tab are ignored rather than indexing with the invalid index.
        if (index == TUIItemSet.INVALID_ITEM_INDEX)
            return;
        TUIItem item = m_uiMenuMgr.GetItem(index);
        item.CallOnClick(false);
    }

    public void OnPrev()
    {
        m_uiMenuMgr.ToPrevItem(false, false, true);
    }

    public void OnNext()
    {
        m_uiMenuMgr.ToNextItem(false, false, true);
    }
}
