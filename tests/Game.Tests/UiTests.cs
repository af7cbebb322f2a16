/*
 * Drives the running game through its UI and checks the screen manager, view GameObjects and game
 * values after each action. Each test starts the game with GameRun.Start. It acts by sending
 * OnClick, pressing named buttons or keys and advancing frames. It then asserts on TUIScreenMgr's
 * current screen and stack, on views fetched from ScreenFactory, and on singletons such as
 * ControllerMgr, NotificationMgr and ScriptMgr. Most tests end by requiring Engine.Exceptions to
 * be empty, so an exception logged during any frame fails them. The two tests that change static
 * state, disabled operation and an hp event handler, undo it in finally blocks.
 */
using UnityEngine;
using Xunit;
using static UIObjects;

/// <summary>
/// The UI shell after the start, through the screens' views: the screen stack, the
/// message box and the back key, controller navigation, notification markers,
/// tutorial scripts, the GM tools and the stats dialog.
/// </summary>
public class UiTests
{
    /// <summary>
    /// Every assertion about the current screen or the stack count goes through this one singleton.
    /// </summary>
    static TUIScreenMgr Screens { get { return TUIScreenMgr.Instance; } }

    /// <summary>
    /// Returns the view that ScreenFactory loads for a screen; the stats test shows with
    /// Assert.Same that reopening a screen yields the same GameObject.
    /// </summary>
    static GameObject Shown(UIScreen screen)
    {
        return ScreenFactory.Instance.LoadElement(screen);
    }

    [Fact]
    public void TheMenusStatsButtonPopsUpARowPerStatOverMainAndClosingShowsMainAgain()
    {
        GameRun.Start();
        GameObject main = Shown(UIScreen.Main);
        // Finds the stats button by its path under Menu and invokes OnClick on its components.
        GameObject.Find("Menu/ButtonStats").SendMessage("OnClick");

        GameObject dialog = Shown(UIScreen.DialgoStatsInfo);
        Assert.Equal(UIScreen.DialgoStatsInfo, Screens.GetCurrentScreen());
        // The dialog pops over Main instead of replacing it: Main stays active while the dialog's
        // panel sits at depth 50.
        Assert.True(main.activeSelf);
        Assert.Equal(50, dialog.GetComponent<UIPanel>().depth);
        Assert.Same(dialog.GetComponent<TUIScreen>(), Screens.CurrentScreen);
        Transform grid = dialog.transform.Find("Grid");
        StatsMgr stats = StatsModule.Instance.StatsMgr;
        // The grid holds exactly one row per stat, in StatsMgr order, and row i shows stat i's
        // localized description and formatted current value.
        Assert.Equal(stats.Count, grid.childCount);
        for (int i = 0; i < stats.Count; i++)
        {
            UIStatsInfo row = grid.GetChild(i).GetComponent<UIStatItem>().info;
            Assert.Equal(stats.GetByIndex(i).GetLocalizedDesc(), row.desc.text);
            Assert.Equal(stats.GetByIndex(i).GetFormattedCurValue(), row.currentValue.text);
        }

        // Closing pops only the dialog, so Main is current again and was never deactivated.
        GameRun.Press(dialog.transform, "ButtonClose");
        Assert.Equal(UIScreen.Main, Screens.GetCurrentScreen());
        Assert.False(dialog.activeSelf);
        Assert.True(main.activeSelf);

        // Shown again: the same dialog and rows, with the values of now.
        GameEconomic.AddHardCurrency(7);
        // Reopening must reuse the dialog without adding rows, with childCount still equal to
        // stats.Count, and each row must match the value formatted now, after the currency change.
        GameObject.Find("Menu/ButtonStats").SendMessage("OnClick");
        Assert.Same(dialog, Shown(UIScreen.DialgoStatsInfo));
        Assert.Equal(stats.Count, grid.childCount);
        for (int i = 0; i < stats.Count; i++)
            Assert.Equal(stats.GetByIndex(i).GetFormattedCurValue(), grid.GetChild(i).GetComponent<UIStatItem>().info.currentValue.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SwitchingToTheOpenScreenKeepsOneCopyAndClosingTheLastEmptiesTheStack()
    {
        GameRun.Start();
        GameObject main = Shown(UIScreen.Main);

        // Switching to the screen already on top leaves a single stack entry.
        Screens.SwitchScreen(UIScreen.Main);
        Assert.Equal(1, Screens.Count);
        Assert.True(main.activeSelf);

        // Closing the only screen gives None and a null CurrentScreen, deactivates Main, and the
        // back key then reports it handled nothing.
        Screens.CloseCurrentScreen();
        Assert.Equal(UIScreen.None, Screens.GetCurrentScreen());
        Assert.Null(Screens.CurrentScreen);
        Assert.False(main.activeSelf);
        Assert.False(Screens.PresseAndroidBack());
        // Closing again on an empty stack leaves the count at 0 and throws nothing.
        Screens.CloseCurrentScreen();
        Assert.Equal(0, Screens.Count);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// A null button means the back key (Escape); otherwise the named child under Buttons is
    /// pressed. The 10 frames let the dialog close and its callback run.
    /// </summary>
    static DialogMessage Answer(string button)
    {
        DialogMessage dialog = Shown(UIScreen.DialogMessage).GetComponent<DialogMessage>();
        if (button == null)
            Engine.PressKey(KeyCode.Escape);
        else
            GameRun.Press(dialog, "Buttons/" + button);
        GameRun.Frames(10);
        return dialog;
    }

    [Fact]
    public void AMessageCallsBackOnceOnOKAndAPromptTellsOKFromNoAsTheBackKeyDoes()
    {
        GameRun.Start();
        int shown = 0;
        bool? answer = null;
        // Show with a title returns true here, and the dialog shows only OK.
        Assert.True(MessageBox.Show("Title", "Message", () => shown++));
        DialogMessage dialog = Shown(UIScreen.DialogMessage).GetComponent<DialogMessage>();
        Assert.Equal("Title", dialog.labelTitle.text);
        Assert.Equal("Message", dialog.labelMessage.text);
        Assert.False(dialog.buttonNo.activeSelf);
        GameRun.Press(dialog, "Buttons/ButtonOK");
        Answer("ButtonOK");
        // A count of one means the OK callback ran a single time; Main is back on top and the
        // dialog is hidden.
        Assert.Equal(1, shown);
        Assert.Equal(UIScreen.Main, Screens.GetCurrentScreen());
        Assert.False(dialog.gameObject.activeSelf);

        // A prompt also shows No, and its callback receives true for OK and false for No.
        MessageBox.Prompt("Sure?", yes => answer = yes);
        Assert.True(dialog.buttonNo.activeSelf);
        Answer("ButtonOK");
        Assert.True(answer);
        MessageBox.Prompt("Sure?", yes => answer = yes);
        Answer("ButtonNo");
        Assert.False(answer);

        // The back key is No where No shows, OK elsewhere.
        answer = null;
        // The answer was reset to null first, so the False below can come only from the back key.
        MessageBox.Prompt("Sure?", yes => answer = yes);
        Answer(null);
        Assert.False(answer);
        // Show without a title has no No button, so the back key acts as OK and takes shown from 1
        // to 2.
        MessageBox.Show("Message", () => shown++);
        Answer(null);
        Assert.Equal(2, shown);
        Assert.Equal(UIScreen.Main, Screens.GetCurrentScreen());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WhileTheOperationIsDisabledNoControllerButtonGetsThrough()
    {
        GameRun.Start();
        // DisableOperation is static, so the finally block re-enables it even when an assertion
        // fails; otherwise later tests would start with input blocked.
        TUIScreenMgr.DisableOperation();
        try
        {
            bool clicked = false;
            UIButtonImprove button = new GameObject("Button").AddComponent<UIButtonImprove>();
            button.onClick.Add(new EventDelegate(() => clicked = true));
            // Even an OnClick sent straight to a fresh button does not reach its delegate while
            // operation is disabled.
            button.SendMessage("OnClick");
            Assert.False(clicked);
            // ControllerMgr must not report A as pressed while operation is disabled.
            Engine.PressKey(KeyCode.JoystickButton14);   // A
            GameRun.Frames(1);
            Assert.False(ControllerMgr.GetButton(UIButtons.BUTTON_A));
        }
        finally
        {
            TUIScreenMgr.EnableOperation();
        }
        // EnableOperation also clears UIButtonImprove.GlobalDisabled, and after one empty frame
        // the same key press registers as A.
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
        // App rating pops over Main; Escape plus two frames closes it and returns to Main.
        Screens.PopUpScreen(UIScreen.ScreenAppRate);
        GameObject appRate = Shown(UIScreen.ScreenAppRate);
        Engine.PressKey(KeyCode.Escape);
        GameRun.Frames(2);
        Assert.Equal(UIScreen.Main, Screens.GetCurrentScreen());
        Assert.False(appRate.activeSelf);

        Screens.PopUpScreen(UIScreen.ScreenAppRate);
        // The B path through HotKeys needs three frames before Main is current again.
        Engine.PressKey(KeyCode.JoystickButton13);   // B, sent by HotKeys
        GameRun.Frames(3);
        Assert.Equal(UIScreen.Main, Screens.GetCurrentScreen());

        // A message set for L2 is sent by L2.
        GameObject.Find("GameCore").GetComponent<HotKeys>().messageL2 = "OnAndroidBack";
        Screens.PopUpScreen(UIScreen.ScreenAppRate);
        Engine.PressKey(KeyCode.JoystickButton10);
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
        // The panel is built inactive so groups, sections and elements are all assigned before
        // SetActive(true), where the screen takes the controller.
        GameObject panel = new GameObject("Panel");
        panel.SetActive(false);
        UINavigableScreen navi = panel.AddComponent<UINavigableScreen>();
        UINavigableSectionGroup group = GameRun.Child(panel, "Group").AddComponent<UINavigableSectionGroup>();
        UINavigableSection section = GameRun.Child(group.gameObject, "Section").AddComponent<UINavigableSection>();
        TUIItemSet set = section.gameObject.AddComponent<TUIItemSet>();
        // Each of the two elements sits on a row that is also a TUIItem, so the section's
        // selection and the item set's index can be compared.
        section.elements = new UINavigableElement[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject row = GameRun.Child(section.gameObject, "Item" + i);
            row.AddComponent<TUIItem>();
            section.elements[i] = row.AddComponent<UINavigableElement>();
        }
        group.sections = new[] { section };
        navi.groups = new[] { group };

        panel.SetActive(true);
        // After InitItems, ControllerMgr targets the group and the selection starts at 0.
        set.InitItems(false);
        Assert.Same(group, ControllerMgr.Instance.currentTarget);
        Assert.Equal(0, section.SelectionIndex);

        // A d-pad down (JoystickButton6) plus three frames moves both the section selection and
        // the item set index from 0 to 1.
        Engine.PressKey(KeyCode.JoystickButton6);   // d-pad down
        GameRun.Frames(3);
        Assert.Equal(1, section.SelectionIndex);
        Assert.Equal(1, set.GetCurrentItemIndex());

        // At the last item the focus stays; hiding the panel hands the controller back.
        Engine.PressKey(KeyCode.JoystickButton6);
        GameRun.Frames(3);
        Assert.Equal(1, section.SelectionIndex);
        panel.SetActive(false);
        Assert.Null(ControllerMgr.Instance.currentTarget);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ANotificationMarkerShowsOnceOnItsScreenAndGoesWhenUnregistered()
    {
        GameRun.Start();
        GameObject target = new GameObject("ShopButton");
        NotificationMgr notes = NotificationMgr.Instance;
        // A single item tied to Main; the target's child count tells whether the marker from
        // effectSource is attached.
        notes.items = new[]
        {
            new NotificationMgr.NotificationItem { name = "Shop", target = target, effectSource = new GameObject("NewMark"), screen = UIScreen.Main },
        };

        // Registering and then switching to Main attaches exactly one marker and saves the name
        // followed by a colon under the notes key.
        notes.Regist("Shop");
        Screens.SwitchScreen(UIScreen.Main);
        Assert.Equal(1, target.transform.childCount);
        Assert.Equal("Shop:", PlayerPrefs.GetString("notes"));

        // Unregistering the only name removes the marker and deletes the key instead of storing an
        // empty string.
        notes.UnRegist("Shop");
        Assert.Equal(0, target.transform.childCount);
        Assert.False(PlayerPrefs.HasKey("notes"));
    }

    /// <summary>
    /// A script that waits one second and then sets the Fight_Block mark; EndScript returns what
    /// was built between BeginScript and EndScript.
    /// </summary>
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
        // The script file gets name 1; ScriptFileMgr receives its list while the holder is
        // inactive, so the list is set before enable.
        ScriptFile file = ScriptableObject.CreateInstance<WaitThenMark>();
        file.fileName = (ScriptFileName)1;
        GameObject files = new GameObject("ScriptFiles");
        files.SetActive(false);
        files.AddComponent<ScriptFileMgr>().scriptFiles = new[] { file };
        files.SetActive(true);

        // Name 2 has no file, so StartScriptFile returns false; name 1 starts.
        Assert.False(ScriptMgr.Instance.StartScriptFile((ScriptFileName)2));
        Assert.True(ScriptMgr.Instance.StartScriptFile((ScriptFileName)1));
        // Name 1 is still running after 15 frames, inside the one-second wait, and no script is
        // running after 35 frames in total.
        GameRun.Frames(15);
        Assert.True(ScriptMgr.Instance.IsRunning((ScriptFileName)1));
        GameRun.Frames(20);
        Assert.False(ScriptMgr.Instance.IsRunning());
    }

    [Fact]
    public void TheGMToolsOpenAddCurrencyAndTapUntilStopped()
    {
        GameRun.Start();
        // The GM panel under Menu starts hidden; the open button shows it and changes the label to
        // Close Debug.
        UIGMTools tools = GameObject.Find("Menu/GMTools").GetComponent<UIGMTools>();
        Assert.False(tools.tools.activeSelf);
        GameRun.Press("ButtonOpenGMTools");
        Assert.True(tools.tools.activeSelf);
        Assert.Equal("Close Debug", tools.label.text);
        // Balances are read first because the buttons add amounts: 9999 each to hard currency and
        // chips.
        double crystals = GameEconomic.HardCurrency;
        double chips = GameEconomic.DNA;
        GameRun.Press("ButtonAddHardCurrency");
        GameRun.Press("ButtonAddSoftCurrency");
        GameRun.Press("ButtonAddChips");
        Assert.Equal(crystals + 9999, GameEconomic.HardCurrency);
        // Soft currency is checked only against a lower bound, not an exact sum.
        Assert.True(GameEconomic.SoftCurrency >= 1.7976931348623156e+306);
        Assert.Equal(chips + 9999, GameEconomic.DNA);

        int taps = 0;
        // Counts only hp changes with positive damage, so other updates to enemy hp do not count
        // as taps.
        System.Action<double, double, double> onHit = (from, to, damage) => taps += damage > 0 ? 1 : 0;
        // The event is static; removing the handler in finally keeps this closure from counting in
        // later tests.
        FightMgr.OnEnemyHpModified += onHit;
        try
        {
            GameRun.Press("ButtonAutomaticBattle");
            Assert.Equal("Close Auto tap", tools.labelAuto.text);
            // Thirty frames of auto tap give at least three hits. After toggling off, the label
            // reverts and thirty more frames add none.
            GameRun.Frames(30);
            Assert.True(taps >= 3);
            GameRun.Press("ButtonAutomaticBattle");
            Assert.Equal("Auto tap", tools.labelAuto.text);
            int stopped = taps;
            GameRun.Frames(30);
            Assert.Equal(stopped, taps);
        }
        finally
        {
            FightMgr.OnEnemyHpModified -= onHit;
        }
        Assert.Empty(Engine.Exceptions);
    }
}
