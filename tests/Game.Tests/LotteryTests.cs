using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LotteryTests
{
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
        GameRun.Start(persist);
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
        ModelHeros heros = GameRun.Screen<ModelHeros>();
        heros.heroRoot.AddComponent<UIGrid>();
        UIPrestige window = GameRun.Screen<UIPrestige>();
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
        UILottery lottery = GameRun.Screen<UILottery>(true);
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
        GameRun.Start(persist);
        Assert.Equal(rolled, PlayerDataMgr.Instance.MonsterId);
        Assert.Equal(5, PlayerDataMgr.Instance.currentStage);
        Assert.Contains(rolled, UIPrestige.GetPresiegeMonsterId());
        Assert.False(Stage.stageCamera.activeSelf);
    }

    [Fact]
    public void TheFirstRunWelcomesThenRollsFreeAndChoosesWithoutAPrestige()
    {
        GameRun.Start();
        PlayerDataMgr pdm = PlayerDataMgr.Instance;
        Assert.Equal(0, pdm.firstPlayStage);
        Stage.OpenLotteryModule();
        UILottery lottery = null;
        List<UIObjects.UIScreen> popped = GameRun.PoppedUp(() => lottery = GameRun.Screen<UILottery>(true));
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
        GameRun.Start(persist);
        PlayerDataMgr pdm = PlayerDataMgr.Instance;
        pdm.firstPlayStage = 2;
        Stage.OpenLotteryModule();
        UILottery lottery = GameRun.Screen<UILottery>(true);
        lottery.ClickFreeLottery();
        RollEnds();
        Assert.True(lottery.buttonNomal.activeSelf && lottery.buttonBetter.activeSelf);

        // Without crystals both paid rolls open the crystal purchase instead.
        List<UIObjects.UIScreen> popped = GameRun.PoppedUp(() =>
        {
            lottery.ClickNomalCost();
            lottery.ClickBetterCost();
        });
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
        GameRun.Start(persist);
        Assert.True(Stage.stageCamera.activeSelf);
        Assert.False(FightStageModule.Instance.stageCamera.activeSelf);
        lottery = GameRun.Screen<UILottery>(true);
        Assert.Equal(rolled, PlayerDataMgr.Instance.MonsterId);
        Assert.Equal(max, PlayerDataMgr.Instance.lotteryCount);
        Assert.False(lottery.buttonFreeLottery.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheCollectionShowsTheOwnedAniformsAndTheirBestStage()
    {
        GameRun.Start();
        PlayerDataMgr pdm = PlayerDataMgr.Instance;
        pdm.currentStage = 6;
        foreach (string id in new[] { "110", "120", "310" })
            pdm.AddPrestigeMonserID(id);

        // DialogAniformCollection with its row and cell templates.
        AniformCollection collection = GameRun.Screen<AniformCollection>();
        collection.gameObject.AddComponent<UIPanel>();
        collection.aniformsRoot.AddComponent<UIGrid>();
        AniformTypeItem row = GameRun.Screen<AniformTypeItem>();
        row.aniformsRoot.AddComponent<UIGrid>();
        row.prefab = GameRun.Screen<CollectionAniformItem>().gameObject;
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
        CollectionAniformInfo info = GameRun.Screen<CollectionAniformInfo>();
        info.root.AddComponent<UIGrid>();
        info.aniformTag.AddComponent<AniformTag>().tag = info.aniformTag.AddComponent<UISprite>();
        info.elementColor = new Color[4];
        AniformPreview preview = GameRun.Screen<AniformPreview>();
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
