using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LotteryTests : IDisposable
{
    // The static state (the player, the wallet, the bonuses, the lottery's first-load flag) new, as
    // in a new process; also left so for the next test.
    public void Dispose()
    {
        typeof(PlayerDataMgr).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameEconomic.ClearAll();
        BuffVars.Reset();
        UILottery.isLotteryFirstLoad = false;
    }

    /// <summary>
    /// The game started as the host does, on a persistent-data folder, with the static state new.
    /// </summary>
    void StartIn(string persist)
    {
        Engine.Reset();
        Dispose();
        Engine.Init(GameRun.DataPath, persist);

        bool started = false;
        Action onStart = () => started = true;
        GameCore.onGameStart += onStart;
        new GameObject("GameCore").AddComponent<GameCore>();
        for (int i = 0; i < 600 && !started; ++i)
            Engine.Frame(GameRun.FrameSeconds);
        GameCore.onGameStart -= onStart;
        Assert.Empty(Engine.Exceptions);
        Assert.True(started);
    }

    /// <summary>
    /// A screen's script with blank widgets for every GameObject and component it binds (the
    /// screens are prefabs, not written); left inactive, as a closed screen is.
    /// </summary>
    static T Screen<T>() where T : MonoBehaviour
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T script = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            bool isObject = f.FieldType == typeof(GameObject);
            if (!isObject && !typeof(Component).IsAssignableFrom(f.FieldType))
                continue;
            GameObject widget = new GameObject(f.Name);
            widget.transform.parent = go.transform;
            Component c = isObject ? null : widget.AddComponent(f.FieldType);
            if (c is UISprite)
                ((UISprite)c).atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            f.SetValue(script, isObject ? (object)widget : c);
        }
        return script;
    }

    static UILottery OpenScreenLottery()
    {
        UILottery lottery = Screen<UILottery>();
        lottery.gameObject.SetActive(true);
        return lottery;
    }

    static LotteryMgr Stage { get { return LotteryModule.Instance.lotteryMgr; } }

    /// <summary>
    /// After a roll: the new aniform comes in 6 s later and its "prestige" clip ends (the engine
    /// stand-in plays no clip: the test sends its event, as the engine would).
    /// </summary>
    static void RollEnds()
    {
        Engine.Frame(6.1f);
        Engine.Frame(0.2f);
        Assert.NotNull(Stage.player);
        Stage.player.SendMessage("OnPrestigeComplete");
    }

    [Fact]
    public void PrestigeTurnsTheChipsInAndARollBringsANewAniformAtTheSkillTreeStageThatTheSaveKeeps()
    {
        string persist = GameRun.NewFolder();
        StartIn(persist);
        PlayerDataMgr pdm = PlayerDataMgr.Instance;
        pdm.firstPlayStage = 2;
        SkillTree tree = SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(Skill.Category.Progression);
        GameEconomic.AddDNA(1000);
        Assert.True(tree.LevelUp(tree.GetById(1)) && tree.LevelUp(tree.GetById(3)) && tree.LevelUp(tree.GetById(5)));
        Assert.Equal(5, BuffVars.SkillTree_PrestigeStartStage);
        double chips = GameEconomic.DNA;
        pdm.currentStage = 8;
        pdm.championDropChips = 10;
        pdm.droneDropChips = 5;
        GameEconomic.AddSoftCurrency(1000);
        int prestiges = AchievementModule.Instance.achievementData.PrestigeCount;

        // The prestige button shows from PrestigeLevel on and opens the window.
        GameObject modelGo = new GameObject("ModelHeros");
        modelGo.SetActive(false);
        ModelHeros heros = modelGo.AddComponent<ModelHeros>();
        heros.prestigeObj = new GameObject("Prestige");
        heros.scrollBar = new GameObject("Scroll").AddComponent<UIScrollBar>();
        heros.heroRoot = new GameObject("Heros");
        heros.heroRoot.AddComponent<UIGrid>();
        UIPrestige window = Screen<UIPrestige>();
        heros.prestageWindow = window.gameObject;
        int prestigeLevel = ChaosModule.commonParamCfg.GetInt("PrestigeLevel");
        heros.SetPrestigeObjActive(prestigeLevel - 1);
        Assert.False(heros.prestigeObj.activeSelf);
        heros.SetPrestigeObjActive(prestigeLevel);
        Assert.True(heros.prestigeObj.activeSelf);
        heros.ClickPrestige();
        Assert.Equal("10 chips from champions", window.championChips.text);
        Assert.Equal("5 chips from drones", window.droneChips.text);

        window.Prestige();
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(chips + 15, GameEconomic.DNA);
        Assert.Equal(15, pdm.totalEarnedChips);
        Assert.Equal(0, pdm.championDropChips + pdm.droneDropChips);
        // (Every game started in this process left its AchievementEventTrigger listening.)
        Assert.True(AchievementModule.Instance.achievementData.PrestigeCount > prestiges);
        Assert.False(FightStageModule.Instance.stageCamera.activeSelf);
        Assert.True(Stage.stageCamera.activeSelf);

        // ScreenLottery: the credits go, the free roll is offered, then the choice.
        UILottery lottery = OpenScreenLottery();
        Assert.Equal(0, GameEconomic.SoftCurrency);
        Assert.True(lottery.buttonFreeLottery.activeSelf);
        lottery.ClickFreeLottery();
        Assert.Equal(1, pdm.lotteryCount);
        Assert.Equal(0, GameEconomic.HardCurrency);
        Assert.False(lottery.buttonChooseAniform.activeSelf);
        RollEnds();
        Assert.True(lottery.buttonChooseAniform.activeSelf);
        string rolled = pdm.MonsterId;
        Assert.Contains(rolled, new[] { "110", "210", "310" });

        lottery.ClickChooseAniform();
        GameRun.Frames(30);
        Assert.Empty(Engine.Exceptions);
        Assert.Equal(5, pdm.currentStage);
        Assert.Equal(1, pdm.monsterLevel);
        Assert.Equal(FightMgr.State.CommonFight, FightMgr.Instance.GetState());
        Assert.True(FightStageModule.Instance.stageCamera.activeSelf);
        Assert.False(Stage.stageCamera.activeSelf);
        Assert.Contains(rolled, UIPrestige.GetPresiegeMonsterId());
        Assert.Equal(0, pdm.lotteryCount);
        Assert.False(pdm.isLottering);

        Engine.Quit();
        StartIn(persist);
        Assert.Equal(rolled, PlayerDataMgr.Instance.MonsterId);
        Assert.Equal(5, PlayerDataMgr.Instance.currentStage);
        Assert.Contains(rolled, UIPrestige.GetPresiegeMonsterId());
        Assert.False(Stage.stageCamera.activeSelf);
    }

    [Fact]
    public void TheFirstRunWelcomesThenRollsFreeAndChoosesWithoutAPrestige()
    {
        StartIn(GameRun.NewFolder());
        PlayerDataMgr pdm = PlayerDataMgr.Instance;
        Assert.Equal(0, pdm.firstPlayStage);
        Stage.OpenLotteryModule();
        var popped = new List<UIObjects.UIScreen>();
        Action<UIObjects.UIScreen> onPopUp = s => popped.Add(s);
        TUIScreenMgr.onPopUpScreen += onPopUp;
        UILottery lottery;
        try
        {
            lottery = OpenScreenLottery();
        }
        finally
        {
            TUIScreenMgr.onPopUpScreen -= onPopUp;
        }
        Assert.Equal(new[] { UIObjects.UIScreen.DialogMessage }, popped);
        Assert.False(lottery.buttonFreeLottery.activeSelf);

        lottery.ClickFreeLottery();
        Assert.Equal(1, pdm.firstPlayStage);
        Assert.Equal(0, pdm.playerGroup);
        RollEnds();
        Assert.True(lottery.buttonChooseAniform.activeSelf);
        Assert.False(lottery.buttonNomal.activeSelf);

        int stage = pdm.currentStage;
        lottery.ClickChooseAniform();
        GameRun.Frames(5);
        Assert.Equal(2, pdm.firstPlayStage);
        Assert.Equal(stage, pdm.currentStage);
        Assert.Equal(new List<string> { pdm.MonsterId }, UIPrestige.GetPresiegeMonsterId());
        Assert.True(FightStageModule.Instance.stageCamera.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PaidRollsCostCrystalsUpToMaxLotteryNumberAndAnOwnedAniformPaysCreditsAndARestartReturnsToTheLottery()
    {
        string persist = GameRun.NewFolder();
        StartIn(persist);
        PlayerDataMgr pdm = PlayerDataMgr.Instance;
        pdm.firstPlayStage = 2;
        Stage.OpenLotteryModule();
        UILottery lottery = OpenScreenLottery();
        lottery.ClickFreeLottery();
        RollEnds();
        Assert.True(lottery.buttonNomal.activeSelf && lottery.buttonBetter.activeSelf);

        // Without crystals both paid rolls open the crystal purchase instead.
        var popped = new List<UIObjects.UIScreen>();
        Action<UIObjects.UIScreen> onPopUp = s => popped.Add(s);
        TUIScreenMgr.onPopUpScreen += onPopUp;
        try
        {
            lottery.ClickNomalCost();
            lottery.ClickBetterCost();
        }
        finally
        {
            TUIScreenMgr.onPopUpScreen -= onPopUp;
        }
        Assert.Equal(new[] { UIObjects.UIScreen.DialogCrystalPurchase, UIObjects.UIScreen.DialogCrystalPurchase }, popped);
        Assert.Equal(1, pdm.lotteryCount);

        LotteryPrototype costs = ChaosModule.lotterCfg.GetByGroupId(0);
        GameEconomic.AddHardCurrency(100);
        foreach (string id in new[] { "110", "210", "310" })
            pdm.AddPrestigeMonserID(id);
        lottery.ClickNomalCost();
        Assert.Equal(100 - costs.commonGroupCost, GameEconomic.HardCurrency);
        Assert.Equal(ChaosModule.playerMonsterSelectCfg.ReturnSoftCurrency(pdm.MonsterId), GameEconomic.SoftCurrency);
        RollEnds();
        Assert.True(lottery.buttonNomal.activeSelf);

        lottery.ClickBetterCost();
        Assert.Equal(100 - costs.commonGroupCost - costs.betterGroupCost, GameEconomic.HardCurrency);
        RollEnds();
        int max = ChaosModule.commonParamCfg.GetInt("MaxLotteryNumber");
        Assert.Equal(max, pdm.lotteryCount);
        Assert.True(lottery.buttonChooseAniform.activeSelf);
        Assert.False(lottery.buttonNomal.activeSelf || lottery.buttonBetter.activeSelf);
        Assert.EndsWith(max + "/" + max, lottery.GARLabel.text);
        Assert.Empty(Engine.Exceptions);

        // Quit in the lottery: the start goes back to it, with the rolls kept.
        string rolled = pdm.MonsterId;
        Engine.Quit();
        StartIn(persist);
        Assert.True(Stage.stageCamera.activeSelf);
        Assert.False(FightStageModule.Instance.stageCamera.activeSelf);
        lottery = OpenScreenLottery();
        Assert.Equal(rolled, PlayerDataMgr.Instance.MonsterId);
        Assert.Equal(max, PlayerDataMgr.Instance.lotteryCount);
        Assert.False(lottery.buttonFreeLottery.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheCollectionShowsTheOwnedAniformsAndTheirBestStage()
    {
        StartIn(GameRun.NewFolder());
        PlayerDataMgr pdm = PlayerDataMgr.Instance;
        pdm.currentStage = 6;
        foreach (string id in new[] { "110", "120", "310" })
            pdm.AddPrestigeMonserID(id);

        // DialogAniformCollection with its row and cell templates.
        AniformCollection collection = Screen<AniformCollection>();
        collection.gameObject.AddComponent<UIPanel>();
        collection.aniformsRoot.AddComponent<UIGrid>();
        AniformTypeItem row = Screen<AniformTypeItem>();
        row.aniformsRoot.AddComponent<UIGrid>();
        row.prefab = Screen<CollectionAniformItem>().gameObject;
        collection.prefab = row.gameObject;
        collection.gameObject.SetActive(true);
        GameRun.Frames(1);

        Assert.Equal("Collected: 40", collection.collectionRate.text);
        CollectionAniformItem andy = collection.aniformsRoot.transform.GetChild(0).GetComponent<AniformTypeItem>()
            .aniformsRoot.transform.GetChild(0).GetComponent<CollectionAniformItem>();
        CollectionAniformItem bruno = collection.aniformsRoot.transform.GetChild(1).GetComponent<AniformTypeItem>()
            .aniformsRoot.transform.GetChild(0).GetComponent<CollectionAniformItem>();
        Assert.Equal("120", andy.getCurrentAniformID);
        Assert.Equal(0, andy.black.alpha);
        Assert.Equal("", bruno.getCurrentAniformID);
        Assert.Equal(1, bruno.black.alpha);

        // The info dialog: its preview stage is a prefab too, made here.
        CollectionAniformInfo info = Screen<CollectionAniformInfo>();
        info.root.AddComponent<UIGrid>();
        info.aniformTag.AddComponent<AniformTag>().tag = info.aniformTag.AddComponent<UISprite>();
        info.elementColor = new Color[4];
        AniformPreview preview = Screen<AniformPreview>();
        typeof(CollectionAniformInfo).GetField("m_aniformPreview", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(info, preview);
        AniformCfg.AniformPrototype cleo = ChaosModule.monstersCfg.GetMonsterCfg("310");
        info.Init(cleo, new List<AniformCfg.AniformPrototype> { cleo });
        Assert.Equal("6", info.hightestStage.text);
        Assert.Equal("Critical chance 3%", info.criticalLabel.text);
        Assert.Equal("All damage 10%", info.allDamageLabel.text);
        Assert.False(info.tapDamageLabel.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
