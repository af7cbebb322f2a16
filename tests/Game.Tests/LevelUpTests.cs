using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Level-ups on the hero tab (opened by its tab button on Main): the aniform's row, the
/// genetic modifications' rows and their info, a knocked-out GM's restore.
/// </summary>
public class LevelUpTests
{
    /// <summary>A wallet of exactly this many credits, filled as the GM tool AddSoftCurrency does.</summary>
    static void GiveCredits(double credits)
    {
        GameEconomic.ResetSoftCurrency(0);
        GameEconomic.AddSoftCurrency(credits);
    }

    /// <summary>The hero tab, opened (or closed) by its button on Main, then a frame for its Starts.</summary>
    static void ClickHeroTab()
    {
        GameObject.Find("Tabs/ButtonHero").SendMessage("OnClick");
        GameRun.Frames(1);
    }

    static T Shown<T>(string path) where T : Component
    {
        return GameObject.Find("HeroTab/" + path).GetComponent<T>();
    }

    /// <summary>Unlocks the first hero and levels it to the given level through its status.</summary>
    static Hero FirstHeroAt(int level)
    {
        HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
        heroMgr.LevelUpType = HeroLevelUpType.Add_1;
        Hero hero = heroMgr.GetByIndex(0);
        GiveCredits(1e9);
        while (hero.Level < level)
            Assert.True(hero.LevelUpOrUnlockSkill());
        return hero;
    }

    [Fact]
    public void TheAniformRowLevelsUpByTheChosenStepThenUnlocksTheNextSpecial()
    {
        GameRun.Start();
        GiveCredits(1e6);
        ClickHeroTab();
        Shown<GeneticModifationTab>("ButtonStep10").SendMessage("OnClick");
        ButtonAniformLevelUp button = Shown<ButtonAniformLevelUp>("MonsterItem/ButtonAniformLevelUp");
        FightRuntime player = FightMgr.Instance.player;
        int level = PlayerDataMgr.Instance.monsterLevel;
        double cost = MonsterLevelUp.GetCost();
        double damage = player.ActiveDamage;
        Assert.Equal(GameParse.UnitStringFromDouble(cost), button.costSoftCurrency.text);

        GameRun.Press(button);
        Assert.Equal(level + 10, PlayerDataMgr.Instance.monsterLevel);
        Assert.Equal((level + 10).ToString(), Shown<UILabel>("MonsterItem/level").text);
        Assert.Equal(1e6 - cost, GameEconomic.SoftCurrency);
        Assert.True(player.ActiveDamage > damage);

        // Past the first special's unlock level the button unlocks it for its price.
        AniformSpecialMgr specials = AniformSpecialModule.Instance.SpecialMgr;
        AniformSpecial special = specials.GetByIndex(specials.GetNextLockedSpecial());
        Assert.Equal(MonsterLevelUp.State.UnlockSpecial, MonsterLevelUp.GetState());
        Assert.True(button.labelUnlockNewSpecial.enabled);
        UILabel unlockLevel = Shown<UILabel>("MonsterItem/Specials/MonsterSpecial_00/UnlockLevel");
        Assert.True(unlockLevel.enabled);
        double credits = GameEconomic.SoftCurrency;
        GameRun.Press(button);
        Assert.True(special.IsUnlocked());
        Assert.False(unlockLevel.enabled);
        Assert.Equal(credits - Formular.Ceil(special.UnlockCost), GameEconomic.SoftCurrency);
        Assert.Equal(MonsterLevelUp.State.LevelUpMonster, MonsterLevelUp.GetState());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheAniformRowOpensTheInfoOfTheAniformInPlayAndTheBackKeyClosesIt()
    {
        GameRun.Start();
        PlayerDataMgr.Instance.EvolveMonster();
        ClickHeroTab();
        GameRun.Press("HeroTab/MonsterItem");
        GameRun.Frames(10);
        Assert.Equal(UIObjects.UIScreen.DialogMonsterInfo, TUIScreenMgr.Instance.GetCurrentScreen());
        CollectionAniformInfo info = ScreenFactory.Instance.LoadElement(UIObjects.UIScreen.DialogMonsterInfo).GetComponent<CollectionAniformInfo>();
        AniformCfg.AniformPrototype aniform = PlayerDataMgr.Instance.PlayerMonster.monsterCfg;
        Assert.Equal(aniform.MonsterType, info.aniformType.text);
        Assert.Equal(aniform.Rarity, info.rarity.text);
        Assert.Equal("2", info.evolveLevel.text);

        Engine.PressKey(KeyCode.Escape);
        GameRun.Frames(30);
        Assert.Equal(UIObjects.UIScreen.Main, TUIScreenMgr.Instance.GetCurrentScreen());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HeroesAppearAsCreditsGrowAndARowUnlocksThenLevelsUpItsGMWhoseInfoOpens()
    {
        GameRun.Start();
        ClickHeroTab();
        HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
        Hero hero = heroMgr.GetByIndex(0);
        // Costs 50, 175, 700, 3K: every affordable hero and the first one beyond appear.
        GiveCredits(200);
        Assert.NotNull(GameObject.Find("HeroTab/Heroes/HeroItem_02"));
        Assert.Null(GameObject.Find("HeroTab/Heroes/HeroItem_03"));

        ButtonHeroLevelUp row = Shown<ButtonHeroLevelUp>("Heroes/HeroItem_00/ButtonHeroLevelUp");
        double cost = hero.Status.GetCost();
        Assert.Equal(Localization.Get("UIGeneticModification_Unlock"), row.function.text);
        Assert.Equal(GameParse.UnitStringFromDouble(cost), row.costSoftCurrency.text);
        GameRun.Press(row);
        Assert.Equal(1, hero.Level);
        Assert.Equal("1", Shown<UILabel>("Heroes/HeroItem_00/Level").text);
        Assert.Equal(200 - cost, GameEconomic.SoftCurrency);
        Assert.True(hero.DPS > 0);
        Assert.Equal(hero.DPS, heroMgr.TotalDPS);

        Assert.Equal(Localization.Get("UIGeneticModification_LevelUp"), row.function.text);
        cost = hero.Status.GetCost();
        double added = hero.Status.GetDtDPS();
        double credits = GameEconomic.SoftCurrency;
        double dps = heroMgr.TotalDPS;
        GameRun.Press(row);
        Assert.Equal(2, hero.Level);
        Assert.Equal(credits - cost, GameEconomic.SoftCurrency);
        Assert.Equal(dps + added, heroMgr.TotalDPS, 6);
        Assert.StartsWith(GameParse.UnitStringFromDouble(heroMgr.TotalDPS) + " ", Shown<UILabel>("totalDPS").text);

        // The row opens the GM's info with its bonuses.
        GameObject.Find("HeroTab/Heroes/HeroItem_00").SendMessage("OnClick");
        GameRun.Frames(1);
        Assert.Equal(UIObjects.UIScreen.DialogHeroInfo, TUIScreenMgr.Instance.GetCurrentScreen());
        HeroWindow info = ScreenFactory.Instance.LoadElement(UIObjects.UIScreen.DialogHeroInfo).GetComponent<HeroWindow>();
        Assert.Equal(hero.LocalizedName, info.heroInfo.heroName.text);
        Assert.Equal(hero.GetSkillTree().Count, info.skillRoot.transform.childCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AHeroStatusWaitsForCreditsUnlocksItsBonusesEvolvesAtItsCapAndStopsAtTheTop()
    {
        GameRun.Start();
        HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
        Hero hero = heroMgr.GetByIndex(0);
        heroMgr.LevelUpType = HeroLevelUpType.Add_S;

        // Not enough credits: nothing is paid and nothing changes.
        GameEconomic.ResetSoftCurrency(hero.CalcuateUnlockCost() - 1);
        Assert.False(hero.Status.HasEnoughMoney());
        Assert.False(hero.LevelUpOrUnlockSkill());
        Assert.Equal(0, hero.Level);
        Assert.Equal(hero.CalcuateUnlockCost() - 1, GameEconomic.SoftCurrency);

        // Add_S levels to the first bonus (ThisGMDamage +50 at level 10), which must be unlocked next.
        GiveCredits(1e12);
        Assert.True(hero.LevelUpOrUnlockSkill());
        Assert.True(hero.LevelUpOrUnlockSkill());
        Assert.Equal(10, hero.Level);
        Assert.Equal(HeroStatus.State.UnlockHeroSkill, hero.Status.GetState());
        Assert.Equal(hero.CalculateSkillUnlockCost(10), hero.Status.GetCost());
        double dps = hero.DPS;
        double credits = GameEconomic.SoftCurrency;
        Assert.True(hero.LevelUpOrUnlockSkill());
        Assert.True(hero.GetSkillTree().GetById(101).IsUnlocked());
        Assert.Equal(credits - hero.CalculateSkillUnlockCost(10), GameEconomic.SoftCurrency);
        Assert.Equal(dps * 1.5, hero.DPS, 6);

        // Add_100 stops at the cap of evolve level 0: (0 + 1) x GMEvolveIntervalLevel.
        int cap = Hero.CalculateMaxLevelOfEvolve(0);
        heroMgr.LevelUpType = HeroLevelUpType.Add_100;
        Assert.Equal(hero.CalculateLevelUpCost(10, cap), hero.Status.GetCost());
        Assert.True(hero.LevelUpOrUnlockSkill());
        Assert.Equal(cap, hero.Level);

        // At the cap the Evolve bonus evolves the hero, one level past the old cap, with the next tree.
        Assert.Equal(HeroStatus.State.EvolveHero, hero.Status.GetState());
        Assert.True(hero.LevelUpOrUnlockSkill());
        Assert.Equal(1, hero.EvolveLevel);
        Assert.Equal(cap + 1, hero.Level);
        Assert.NotNull(hero.GetSkillTree().GetById(103));
        Assert.Equal(HeroStatus.State.LevelUpHero, hero.Status.GetState());

        // At the top (GMMaxEvolveLevel, every bonus unlocked) there is nothing left to do.
        for (int i = 0; i < 10 && hero.Status.GetState() != HeroStatus.State.DoNothing; ++i)
            Assert.True(hero.LevelUpOrUnlockSkill());
        Assert.Equal(HeroStatus.State.DoNothing, hero.Status.GetState());
        Assert.True(hero.HasReachTopLevel());
        credits = GameEconomic.SoftCurrency;
        Assert.False(hero.LevelUpOrUnlockSkill());
        Assert.Equal(credits, GameEconomic.SoftCurrency);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AKnockedOutGMAsksForItsRestoreAtTheNextOpponentAndComesBackForCrystals()
    {
        GameRun.Start();
        Hero hero = FirstHeroAt(5);
        HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
        Assert.True(heroMgr.KillHeroRandomly());
        Assert.False(hero.IsAlive());
        Assert.Equal(0, heroMgr.TotalDPS);
        int reviveTime = Formular.CalculateHeroReviveTime(5, PlayerDataMgr.Instance.currentStage);
        Assert.InRange(hero.TimeToRevive - TimeUtil.CurrentTimestamp, reviveTime - 1, reviveTime);

        // One strong tap kills the opponent; the next one brings the restore window.
        BuffVars.SkillTree_AddTapDamage = 1e9;
        FightMgr.Instance.UpdatePlayerDamage();
        Engine.Tap(new Vector2(640, 360));
        GameRun.Until(() => TUIScreenMgr.Instance.GetCurrentScreen() == UIObjects.UIScreen.DialogGeneticRestoreMessage);
        DialogGeneticKnockedOut dialog = GeneticDeathWindowList.Instance.geneticWindows[hero.HeroId];
        int cost = int.Parse(dialog.restoreCredit.text);
        float discount = ChaosModule.commonParamCfg.GetFloat("GeneticRestoreCrystalDiscount");
        Assert.Equal(Mathf.RoundToInt(int.Parse(dialog.initRestoreCredit.text) * discount), cost);
        Assert.True(cost > 0);

        // Too few crystals open the crystal purchase and the hero stays knocked out.
        GameEconomic.ResetHardCurrency(cost - 1);
        GameRun.Press(dialog, "ButtonRestore");
        Assert.False(hero.IsAlive());
        Assert.Equal(cost - 1, GameEconomic.HardCurrency);
        Assert.Equal(UIObjects.UIScreen.DialogCrystalPurchase, TUIScreenMgr.Instance.GetCurrentScreen());

        GameEconomic.ResetHardCurrency(cost + 3);
        GameRun.Press(dialog, "ButtonRestore");
        Assert.True(hero.IsAlive());
        Assert.Equal(3, GameEconomic.HardCurrency);
        Assert.Equal(hero.DPS, heroMgr.TotalDPS);
        // The restored GM's window closes, and with the last one the restore screen.
        GameRun.Until(() => GeneticDeathWindowList.Instance.geneticWindows.Count == 0);
        Assert.True(TUIScreenMgr.Instance.FindScreenIndex(UIObjects.UIScreen.DialogGeneticRestoreMessage) < 0);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AKnockedOutGMsRowCountsDownItsRestorePriceAndItsTimerRevivesItForFree()
    {
        GameRun.Start();
        Hero hero = FirstHeroAt(5);
        hero.Die();
        ClickHeroTab();
        ButtonHeroLevelUp row = Shown<ButtonHeroLevelUp>("Heroes/HeroItem_00/ButtonHeroLevelUp");
        Assert.False(row.normalState.activeSelf);
        GameRun.Frames(3);
        int left = hero.TimeToRevive - TimeUtil.CurrentTimestamp;
        Assert.InRange(row.restoreInfo.cost, Formular.CalculateHeroReviveCost(left), Formular.CalculateHeroReviveCost(left + 1));
        Assert.Equal(row.restoreInfo.cost.ToString(), row.restoreInfo.reviveCrystal.text);

        // Too few crystals open the crystal purchase.
        GameEconomic.ResetHardCurrency(0);
        GameRun.Press(row);
        Assert.False(hero.IsAlive());
        Assert.Equal(UIObjects.UIScreen.DialogCrystalPurchase, TUIScreenMgr.Instance.GetCurrentScreen());

        // The revive time has passed (as when a saved game is loaded later): the tab opened again
        // shows the row, whose timer revives the GM for free.
        Hero.Data data = hero.ToData();
        data.timeToRevive = TimeUtil.CurrentTimestamp - 1;
        hero.SetData(data);
        ClickHeroTab();
        ClickHeroTab();
        Assert.True(hero.IsAlive());
        Assert.True(row.normalState.activeSelf);
        Assert.Equal(hero.DPS, HeroModule.Instance.HeroMgr.TotalDPS);
        Assert.Empty(Engine.Exceptions);
    }
}
