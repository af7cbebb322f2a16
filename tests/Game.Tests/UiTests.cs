using UnityEngine;
using Xunit;
using static UIObjects;

/// <summary>
/// The UI shell (issue 13) after the start: the screen stack and the back key (J38), controller
/// navigation (J39), notification markers (J41), tutorial scripts (J43), the GM tools (J44) and
/// the stats rows (J36). Screen prefabs are not written: a test gives a screen the object its
/// prefab would have made.
/// </summary>
public class UiTests
{
    static TUIScreenMgr Screens { get { return TUIScreenMgr.Instance; } }

    /// <summary>The screen's object, hidden until the screen shows.</summary>
    static GameObject ScreenObject(UIScreen screen)
    {
        GameObject go = new GameObject(screen.ToString());
        go.SetActive(false);
        go.AddComponent<UIPanel>();
        UIScreenCfg cfg = Screens.FindScreenCfg(screen, false);
        cfg.mainElement = go;
        cfg.elements = new[] { go };
        return go;
    }

    [Fact]
    public void APoppedUpScreenIsMadeOnceGoesOnTopOneDepthStepUpAndClosingItShowsTheOneBelow()
    {
        GameRun.Start();
        Assert.Equal(UIScreen.Main, Screens.GetCurrentScreen());
        GameObject main = ScreenObject(UIScreen.Main);
        GameObject prefab = new GameObject("DialogHeroInfo");
        prefab.SetActive(false);
        prefab.AddComponent<UIPanel>();
        ScreenFactory.UIElement element = System.Array.Find(ScreenFactory.Instance.uiElements, e => e.id == UIScreen.DialogHeroInfo);
        element.loadedPrefab = prefab;

        Screens.PopUpScreen(UIScreen.DialogHeroInfo);
        GameObject dialog = Screens.FindScreenCfg(UIScreen.DialogHeroInfo, false).mainElement;
        Assert.NotSame(prefab, dialog);
        Assert.Equal(UIScreen.DialogHeroInfo, Screens.GetCurrentScreen());
        Assert.True(main.activeSelf);
        Assert.True(dialog.activeSelf);
        Assert.Equal(50, dialog.GetComponent<UIPanel>().depth);
        Assert.Same(dialog.GetComponent<TUIScreen>(), Screens.CurrentScreen);
        Assert.NotNull(Screens.CurrentFocusMgr);

        Screens.CloseCurrentScreen();
        Assert.Equal(UIScreen.Main, Screens.GetCurrentScreen());
        Assert.False(dialog.activeSelf);
        Assert.True(main.activeSelf);
        Assert.Equal(1, Screens.Count);

        Screens.PopUpScreen(UIScreen.DialogHeroInfo);
        GameRun.Frames(1);
        Assert.Same(dialog, Screens.FindScreenCfg(UIScreen.DialogHeroInfo, false).mainElement);
        Assert.Equal(1, element.refCount);
    }

    [Fact]
    public void SwitchingToTheOpenScreenKeepsOneCopyAndClosingTheLastEmptiesTheStack()
    {
        GameRun.Start();
        GameObject main = ScreenObject(UIScreen.Main);

        Screens.SwitchScreen(UIScreen.Main);
        Assert.Equal(1, Screens.Count);
        Assert.True(main.activeSelf);

        Screens.CloseCurrentScreen();
        Assert.Equal(UIScreen.None, Screens.GetCurrentScreen());
        Assert.Null(Screens.CurrentScreen);
        Assert.False(main.activeSelf);
        Assert.False(Screens.PresseAndroidBack());
        Screens.CloseCurrentScreen();
        Assert.Equal(0, Screens.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WhileTheOperationIsDisabledNoControllerButtonGetsThrough()
    {
        GameRun.Start();
        TUIScreenMgr.DisableOperation();
        try
        {
            bool clicked = false;
            UIButtonImprove button = new GameObject("Button").AddComponent<UIButtonImprove>();
            button.onClick.Add(new EventDelegate(() => clicked = true));
            button.SendMessage("OnClick");
            Assert.False(clicked);
            Engine.PressKey(KeyCode.JoystickButton14);   // A
            GameRun.Frames(1);
            Assert.False(ControllerMgr.GetButton(UIButtons.BUTTON_A));
        }
        finally
        {
            TUIScreenMgr.EnableOperation();
        }
        Assert.False(UIButtonImprove.GlobalDisabled);
        GameRun.Frames(1);
        Engine.PressKey(KeyCode.JoystickButton14);
        GameRun.Frames(1);
        Assert.True(ControllerMgr.GetButton(UIButtons.BUTTON_A));
    }

    [Fact]
    public void TheBackKeyAndTheControllersBButtonCloseTheTopDialog()
    {
        GameRun.Start();
        ScreenObject(UIScreen.Main);
        GameObject appRate = ScreenObject(UIScreen.ScreenAppRate);
        appRate.AddComponent<UIAppRate>();

        Screens.PopUpScreen(UIScreen.ScreenAppRate);
        Engine.PressKey(KeyCode.Escape);
        GameRun.Frames(2);
        Assert.Equal(UIScreen.Main, Screens.GetCurrentScreen());
        Assert.False(appRate.activeSelf);

        Screens.PopUpScreen(UIScreen.ScreenAppRate);
        Engine.PressKey(KeyCode.JoystickButton13);   // B, sent by HotKeys
        GameRun.Frames(3);
        Assert.Equal(UIScreen.Main, Screens.GetCurrentScreen());

        // With only the main screen shown, back leaves it open.
        Engine.PressKey(KeyCode.Escape);
        GameRun.Frames(2);
        Assert.Equal(UIScreen.Main, Screens.GetCurrentScreen());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AJoystickButtonMovesTheFocusToTheNextItem()
    {
        GameRun.Start();
        GameObject dialog = ScreenObject(UIScreen.DialogHeroInfo);
        UINavigableScreen navi = dialog.AddComponent<UINavigableScreen>();
        UINavigableSectionGroup group = GameRun.Child(dialog, "Group").AddComponent<UINavigableSectionGroup>();
        UINavigableSection section = GameRun.Child(group.gameObject, "Section").AddComponent<UINavigableSection>();
        TUIItemSet set = section.gameObject.AddComponent<TUIItemSet>();
        TUIItem[] items = new TUIItem[2];
        section.elements = new UINavigableElement[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject row = GameRun.Child(section.gameObject, "Item" + i);
            items[i] = row.AddComponent<TUIItem>();
            section.elements[i] = row.AddComponent<UINavigableElement>();
        }
        group.sections = new[] { section };
        navi.groups = new[] { group };

        Screens.PopUpScreen(UIScreen.DialogHeroInfo);
        set.InitItems(false);
        Assert.Same(group, ControllerMgr.Instance.currentTarget);
        Assert.Same(items[0], Screens.GetCurrentFocusedItem());

        Engine.PressKey(KeyCode.JoystickButton6);   // d-pad down
        GameRun.Frames(3);
        Assert.Equal(1, section.SelectionIndex);
        Assert.Same(items[1], Screens.GetCurrentFocusedItem());
        Assert.Equal(1, set.GetCurrentItemIndex());

        // At the last item the focus stays; closing the dialog hands the controller back.
        Engine.PressKey(KeyCode.JoystickButton6);
        GameRun.Frames(3);
        Assert.Equal(1, section.SelectionIndex);
        Screens.CloseCurrentScreen();
        Assert.Null(ControllerMgr.Instance.currentTarget);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ANotificationMarkerShowsOnceOnItsScreenAndGoesWhenUnregistered()
    {
        GameRun.Start();
        GameObject target = new GameObject("ShopButton");
        NotificationMgr notes = NotificationMgr.Instance;
        notes.items = new[]
        {
            new NotificationMgr.NotificationItem { name = "Shop", target = target, effectSource = new GameObject("NewMark"), screen = UIScreen.Main },
        };

        notes.Regist("Shop");
        Screens.SwitchScreen(UIScreen.Main);
        Assert.Equal(1, target.transform.childCount);
        Assert.Equal("Shop:", PlayerPrefs.GetString("notes"));

        notes.UnRegist("Shop");
        Assert.Equal(0, target.transform.childCount);
        Assert.False(PlayerPrefs.HasKey("notes"));
    }

    class WaitThenMark : ScriptFile
    {
        public override Script Create()
        {
            API.BeginScript();
            API.WaitTime(1f);
            API.SetMark(ScriptMark.Fight_Block, true);
            return API.EndScript();
        }
    }

    [Fact]
    public void ATutorialScriptRunsItsCommandsAndWaits()
    {
        GameRun.Start();
        ScriptFile file = ScriptableObject.CreateInstance<WaitThenMark>();
        file.fileName = (ScriptFileName)1;
        GameObject files = new GameObject("ScriptFiles");
        files.SetActive(false);
        files.AddComponent<ScriptFileMgr>().scriptFiles = new[] { file };
        files.SetActive(true);

        Assert.False(ScriptMgr.Instance.StartScriptFile((ScriptFileName)2));
        Assert.True(ScriptMgr.Instance.StartScriptFile((ScriptFileName)1));
        GameRun.Frames(15);
        Assert.True(ScriptMgr.Instance.IsRunning((ScriptFileName)1));
        GameRun.Frames(20);
        Assert.False(ScriptMgr.Instance.IsRunning());
    }

    [Fact]
    public void TheGMToolsAddCurrency()
    {
        GameRun.Start();
        UIGMTools tools = new GameObject("GMTools").AddComponent<UIGMTools>();
        double crystals = GameEconomic.HardCurrency;
        double chips = GameEconomic.DNA;

        tools.AddHardCurrency();
        tools.AddChips();
        Assert.Equal(crystals + 9999, GameEconomic.HardCurrency);
        Assert.Equal(chips + 9999, GameEconomic.DNA);
    }

    [Fact]
    public void TheStatsDialogShowsARowPerStatWithItsValue()
    {
        GameRun.Start();
        GameObject prefab = new GameObject("StatsItem");
        UIStatItem template = prefab.AddComponent<UIStatItem>();
        template.info = new UIStatsInfo { desc = GameRun.Child(prefab, "Desc").AddComponent<UILabel>(), currentValue = GameRun.Child(prefab, "Value").AddComponent<UILabel>() };
        GameObject grid = new GameObject("Grid");
        grid.AddComponent<UIGrid>();

        UIStatsInfo.CreatStatsItem(grid, prefab);
        StatsMgr stats = StatsModule.Instance.StatsMgr;
        Assert.Equal(stats.Count, grid.transform.childCount);
        for (int i = 0; i < stats.Count; i++)
        {
            UIStatsInfo row = grid.transform.GetChild(i).GetComponent<UIStatItem>().info;
            Assert.Equal(stats.GetByIndex(i).GetFormattedCurValue(), row.currentValue.text);
            Assert.Equal(stats.GetByIndex(i).GetLocalizedDesc(), row.desc.text);
        }
    }
}
