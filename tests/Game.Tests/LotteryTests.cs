/*
 * Plays the lottery, prestige and collection views as a player would. Each fact starts a game with
 * GameRun, presses buttons found by path, steps frames, and then asserts on PlayerDataMgr,
 * GameEconomic and the screen that TUIScreenMgr reports. Stage reaches the lottery manager through
 * LotteryModule. RollEnds waits for the choose button to come back, and the facts call it after
 * every roll before they press anything else. Two facts quit and start again on the same folder to
 * check what a restart brings back, and each fact checks that Engine.Exceptions is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static UIObjects;

/// <summary>
/// Prestige and the lottery and the collection with an aniform's info, through their
/// views: the hero tab's prestige window, ScreenLottery, DialogAniformCollection and
/// DialogCollectionAniformInfo with the AniformPreviewStage prefab.
/// </summary>
public class LotteryTests
{
    /// <summary>
    /// This is a property, so it goes through LotteryModule.Instance on every read; after
    /// Engine.Quit and a new GameRun.Start it returns the new run's manager, not the old one.
    /// </summary>
    static LotteryMgr Stage { get { return LotteryModule.Instance.lotteryMgr; } }

    /// <summary>After a roll: 6 s later the new aniform comes in, and the end of its "prestige" clip brings the buttons back.</summary>
    static void RollEnds(UILottery lottery)
    {
        // The choose button has to be hidden right after the roll press; otherwise the Until below
        // would succeed at once and would not wait for the roll to finish.
        Assert.False(lottery.buttonChooseAniform.activeSelf);
        GameRun.Until(() => lottery.buttonChooseAniform.activeSelf);
        // Once the buttons are back, the rolled aniform must be on the lottery stage.
        Assert.NotNull(Stage.player);
    }

    /// <summary>
    /// A fresh folder gives a first run. The welcome message covers the lottery, and the free roll
    /// stays hidden until OK is pressed. firstPlayStage goes to 1 on the free roll and to 2 on the
    /// choice. A second start on the same folder lands on Main with the banner ad scheduled.
    /// </summary>
    [Fact]
    public void ANewPlayerIsWelcomedInTheLotteryRollsFreeEntersTheArenaAndGetsTheBannerOnTheNextStart()
    {
        // The path is kept so the second GameRun.Start below reads the save this run writes.
        string persist = GameRun.NewFolder();
        GameRun.Start(persist);
        PlayerDataMgr pdm = PlayerDataMgr.Instance;
        UILottery lottery = UILottery.Instance;
        GameObject welcome = ScreenFactory.Instance.LoadElement(UIScreen.DialogMessage);
        Assert.True(welcome.activeSelf);
        Assert.True(lottery.gameObject.activeInHierarchy);
        // The free roll is held back while the welcome dialog is open.
        Assert.False(lottery.buttonFreeLottery.activeSelf);

        GameRun.Press(welcome.transform, "Buttons/ButtonOK");
        GameRun.Until(() => lottery.buttonFreeLottery.activeSelf);
        GameRun.Press("ButtonFreeLottery");
        // firstPlayStage already reads 1 at the press, before the roll has ended.
        Assert.Equal(1, pdm.firstPlayStage);
        RollEnds(lottery);
        Assert.Equal("Enter the arena", lottery.choosAniformLabel.text);
        // On a first play neither the paid roll nor the attempts counter appears; only the arena
        // entry does.
        Assert.False(lottery.buttonNomal.activeSelf || lottery.genesisAttemptsRemaining.activeSelf);

        GameRun.Press("ButtonChooseAniform");
        GameRun.Frames(5);
        Assert.Equal(2, pdm.firstPlayStage);
        Assert.Equal(UIScreen.Main, TUIScreenMgr.Instance.GetCurrentScreen());
        Assert.Equal(FightMgr.State.CommonFight, FightMgr.Instance.GetState());
        // Equal against a one-item list: after the first choice, the rolled aniform is the only id
        // in the prestige list.
        Assert.Equal(new List<string> { pdm.MonsterId }, UIPrestige.GetPresiegeMonsterId());
        Assert.Empty(Engine.Exceptions);

        Engine.Quit();
        GameRun.Start(persist);
        // Because firstPlayStage is past the first play, the restart opens Main and not the
        // lottery.
        Assert.Equal(UIScreen.Main, TUIScreenMgr.Instance.GetCurrentScreen());
        // Unity's IsInvoking reports a pending Invoke of the named method, so the banner ad is
        // scheduled on this start.
        Assert.True(ADOuter.Instance.IsInvoking("DoPlayBannerAD"));
    }

    /// <summary>
    /// Levelling Progression nodes 1, 3 and 5 sets SkillTree_PrestigeStartStage to 5. A prestige
    /// from stage 8 then pays out the drop chips, clears the credits, and the chosen aniform starts
    /// again at stage 5 with monster level 1.
    /// </summary>
    [Fact]
    public void PrestigeFromTheHeroTabTurnsTheChipsInAndTheChosenAniformFightsFromTheSkillTreeStage()
    {
        GameRun.Start();
        PlayerDataMgr pdm = PlayerDataMgr.Instance;
        SkillTree tree = SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(Skill.Category.Progression);
        GameEconomic.AddDNA(1000);
        // The 1000 DNA added above pays for these three level-ups.
        Assert.True(tree.LevelUp(tree.GetById(1)) && tree.LevelUp(tree.GetById(3)) && tree.LevelUp(tree.GetById(5)));
        Assert.Equal(5, BuffVars.SkillTree_PrestigeStartStage);
        // The DNA balance is read after the nodes are bought, so the later check counts only the
        // prestige payout.
        double chips = GameEconomic.DNA;
        pdm.currentStage = 8;
        pdm.championDropChips = 10;
        // 10 chips from champions plus 5 from drones: prestige must add exactly 15 to DNA and zero
        // both counters.
        pdm.droneDropChips = 5;
        // These credits let the lottery screen show that prestige takes them all: 1000 goes to 0.
        GameEconomic.AddSoftCurrency(1000);

        // The hero tab, then its prestige button (shown from PrestigeLevel), which shows the window.
        pdm.monsterLevel = ChaosModule.commonParamCfg.GetInt("PrestigeLevel");
        GameRun.Press("Tabs/ButtonHero");
        // One frame lets the hero tab build before its prestige button is pressed.
        GameRun.Frames(1);
        GameRun.Press("HeroTab/ButtonPrestige");
        GameObject window = GameObject.Find("HeroTab/Prestige");
        UIPrestige prestige = window.GetComponent<UIPrestige>();
        Assert.Equal("10 chips from champions", prestige.championChips.text);
        Assert.Equal("5 chips from drones", prestige.droneChips.text);

        // This single press closes the window, pays the chips, switches to ScreenLottery and swaps
        // the stage cameras.
        GameRun.Press(prestige, "ButtonPrestige");
        Assert.False(window.activeSelf);
        Assert.Equal(chips + 15, GameEconomic.DNA);
        Assert.Equal(0, pdm.championDropChips + pdm.droneDropChips);
        Assert.Equal(UIScreen.ScreenLottery, TUIScreenMgr.Instance.GetCurrentScreen());
        Assert.True(Stage.stageCamera.activeSelf);
        // Only one stage camera is on at a time: the lottery stage's is on, the fight stage's is
        // off.
        Assert.False(FightStageModule.Instance.stageCamera.activeSelf);

        // The credits go; the free roll, then the choice behind the loading tag.
        UILottery lottery = UILottery.Instance;
        Assert.Equal(0, GameEconomic.SoftCurrency);
        GameRun.Press("ButtonFreeLottery");
        Assert.Equal(0, GameEconomic.HardCurrency);
        RollEnds(lottery);
        Assert.Equal("Choose your aniform", lottery.choosAniformLabel.text);
        GameRun.Press("ButtonChooseAniform");
        // The loading tag shows while the choice loads; the 30 frames that follow give the switch
        // to Main time to finish.
        Assert.True(lottery.loadingObjTag.activeSelf);
        GameRun.Frames(30);
        Assert.Equal(UIScreen.Main, TUIScreenMgr.Instance.GetCurrentScreen());
        // The stage is 5 from the skill tree start stage: not 1 and not the 8 the prestige began
        // from.
        Assert.Equal(5, pdm.currentStage);
        Assert.Equal(1, pdm.monsterLevel);
        Assert.Equal(FightMgr.State.CommonFight, FightMgr.Instance.GetState());
        Assert.True(FightStageModule.Instance.stageCamera.activeSelf);
        // Contains rather than Equal, since the prestige list may also hold aniforms from earlier
        // runs.
        Assert.Contains(pdm.MonsterId, UIPrestige.GetPresiegeMonsterId());
        // isLottering is cleared once the aniform has been chosen.
        Assert.False(pdm.isLottering);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// A returning save opens the lottery directly. Without crystals, both paid buttons open the
    /// crystal purchase dialog and lotteryCount stays at 1. With 100 crystals, each roll costs its
    /// lotterCfg group 0 price until MaxLotteryNumber is reached. A restart then brings back the
    /// lottery, the rolled aniform and the count.
    /// </summary>
    [Fact]
    public void PaidRollsCostCrystalsUpToMaxLotteryNumberAndAGameQuitInTheLotteryGoesBackToIt()
    {
        string persist = GameRun.Returning();
        GameRun.Start(persist);
        PlayerDataMgr pdm = PlayerDataMgr.Instance;
        // The lottery is opened directly on the manager, not through a prestige.
        Stage.OpenLotteryModule();
        UILottery lottery = UILottery.Instance;
        GameRun.Press("ButtonFreeLottery");
        RollEnds(lottery);
        Assert.True(lottery.buttonNomal.activeSelf && lottery.buttonBetter.activeSelf);

        // Without crystals both paid rolls open the crystal purchase instead.
        List<UIScreen> popped = GameRun.PoppedUp(() =>
        {
            GameRun.Press("ButtonNomal");
            GameRun.Press("ButtonBetter");
        });
        // PoppedUp collects the screens that pop during the action: both presses give a purchase
        // dialog and no roll.
        Assert.Equal(new[] { UIScreen.DialogCrystalPurchase, UIScreen.DialogCrystalPurchase }, popped);
        // The count is still 1, from the free roll alone.
        Assert.Equal(1, pdm.lotteryCount);

        // An aniform already owned pays its credits back.
        LotteryPrototype costs = ChaosModule.lotterCfg.GetByGroupId(0);
        GameEconomic.AddHardCurrency(100);
        // The rolled aniform is marked as owned, so the roll pays its credits back. The whole
        // SoftCurrency balance is compared with ReturnSoftCurrency for the rolled id.
        foreach (string id in new[] { "110", "210", "310" })
            pdm.AddPrestigeMonserID(id);
        GameRun.Press("ButtonNomal");
        // The price is taken from config. With a common cost of 30, for example, 100 crystals
        // leave 70.
        Assert.Equal(100 - costs.commonGroupCost, GameEconomic.HardCurrency);
        Assert.Equal(ChaosModule.playerMonsterSelectCfg.ReturnSoftCurrency(pdm.MonsterId), GameEconomic.SoftCurrency);
        RollEnds(lottery);
        GameRun.Press("ButtonBetter");
        Assert.Equal(100 - costs.commonGroupCost - costs.betterGroupCost, GameEconomic.HardCurrency);
        RollEnds(lottery);
        int max = ChaosModule.commonParamCfg.GetInt("MaxLotteryNumber");
        // lotteryCount was 1 after the free roll, so two paid rolls reaching max means this fact
        // expects MaxLotteryNumber to be 3.
        Assert.Equal(max, pdm.lotteryCount);
        Assert.False(lottery.buttonNomal.activeSelf || lottery.buttonBetter.activeSelf);
        // The label ends with the count over the maximum, for example 3/3.
        Assert.EndsWith(max + "/" + max, lottery.GARLabel.text);

        // The start goes back to the lottery with the rolls kept; the choice comes with the aniform.
        string rolled = pdm.MonsterId;
        Engine.Quit();
        GameRun.Start(persist);
        lottery = UILottery.Instance;
        Assert.Equal(UIScreen.ScreenLottery, TUIScreenMgr.Instance.GetCurrentScreen());
        Assert.Equal(rolled, PlayerDataMgr.Instance.MonsterId);
        Assert.Equal(max, PlayerDataMgr.Instance.lotteryCount);
        // A kept roll means no free button. The restarted lottery plays the roll's end again, so
        // RollEnds passes a second time while the paid buttons stay hidden at the maximum.
        Assert.False(lottery.buttonFreeLottery.activeSelf);
        RollEnds(lottery);
        Assert.False(lottery.buttonNomal.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Three owned ids and stage 6 set what the collection shows. An owned slot is unshaded and
    /// opens the info; an unowned one is shaded and does nothing. The info starts at the highest
    /// evolution and steps down with ButtonNext and back with a left swipe. Closing returns to the
    /// collection and then to Main.
    /// </summary>
    [Fact]
    public void TheCollectionShowsTheOwnedAniformsAndTheInfoStepsThroughAnAniformsEvolutions()
    {
        GameRun.Start();
        PlayerDataMgr pdm = PlayerDataMgr.Instance;
        // Stage 6 is what the info later shows as the highest stage.
        pdm.currentStage = 6;
        foreach (string id in new[] { "110", "120", "310" })
            pdm.AddPrestigeMonserID(id);

        MessageBox.DialogAniformCollection();
        // One frame lets the collection dialog build before its items are looked up.
        GameRun.Frames(1);
        AniformCollection collection = AniformCollection.Instance;
        Assert.Equal(UIScreen.DialogAniformCollection, TUIScreenMgr.Instance.GetCurrentScreen());
        Assert.Equal("Collected: 40", collection.collectionRate.text);
        CollectionAniformItem andy = GameObject.Find("AniformType_000/Aniforms/Aniform_000").GetComponent<CollectionAniformItem>();
        CollectionAniformItem bruno = GameObject.Find("AniformType_001/Aniforms/Aniform_000").GetComponent<CollectionAniformItem>();
        // The first type's first slot holds the owned 110 and 120, and it reports 120.
        Assert.Equal("120", andy.getCurrentAniformID);
        Assert.Equal(0, andy.black.alpha);
        // The shade's alpha is 0 on an owned slot and 1 on a slot whose aniform is not owned.
        Assert.Equal(1, bruno.black.alpha);
        GameRun.Press(bruno);
        // Pressing an unowned slot leaves the collection dialog open.
        Assert.Equal(UIScreen.DialogAniformCollection, TUIScreenMgr.Instance.GetCurrentScreen());

        // Andy's info: its best variant, its two tags, and the model on the preview stage.
        GameRun.Press(andy);
        // Ten frames let the info screen load and put the model on the preview stage.
        GameRun.Frames(10);
        Assert.Equal(UIScreen.DialogCollectionAniformInfo, TUIScreenMgr.Instance.GetCurrentScreen());
        CollectionAniformInfo info = GameObject.Find("DialogCollectionAniformInfo").GetComponent<CollectionAniformInfo>();
        // The preview is found under GameCore with GetComponentInChildren, not under the dialog.
        AniformPreview preview = GameObject.Find("GameCore").GetComponentInChildren<AniformPreview>();
        Assert.Equal("2", info.evolveLevel.text);
        Assert.Equal("6", info.hightestStage.text);
        Assert.Equal("Tap damage 10%", info.tapDamageLabel.text);
        Assert.Equal(2, info.root.transform.childCount);
        Assert.Equal("Andy_02_00", preview.stage.GetChild(0).name);

        // ButtonNext steps down one evolution: level 2 becomes 1, the tap damage label hides and
        // the model becomes the level 1 one.
        GameRun.Press(info, "ButtonNext");
        Assert.Equal("1", info.evolveLevel.text);
        Assert.False(info.tapDamageLabel.gameObject.activeSelf);
        Assert.Equal("Andy_01_00", preview.stage.GetChild(0).name);
        Assert.True(info.root.transform.GetChild(0).GetComponent<AniformTag>().tag.enabled);

        // A swipe to the left goes back.
        GameObject slide = GameObject.Find("DialogCollectionAniformInfo/Slide");
        // SendMessage calls the Slide's OnPress and then its OnDrag handlers. A drag of -20 on x
        // counts as a left swipe and returns to level 2.
        slide.SendMessage("OnPress", true);
        slide.SendMessage("OnDrag", new Vector2(-20, 0));
        Assert.Equal("2", info.evolveLevel.text);

        GameRun.Press(info, "ButtonClose");
        // Thirty frames let the close finish; the preview is then deactivated.
        GameRun.Frames(30);
        Assert.Equal(UIScreen.DialogAniformCollection, TUIScreenMgr.Instance.GetCurrentScreen());
        Assert.False(preview.gameObject.activeSelf);
        GameRun.Press(collection, "ButtonClose");
        GameRun.Frames(30);
        Assert.Equal(UIScreen.Main, TUIScreenMgr.Instance.GetCurrentScreen());
        Assert.Empty(Engine.Exceptions);
    }
}
