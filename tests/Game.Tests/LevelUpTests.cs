using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Level-ups (issue 5): the aniform's level (J13), the genetic modifications (J15), their knock-out
/// and revive (J12) and their passive damage (J06), through the handlers after the start.
/// </summary>
public class LevelUpTests
{
    /// <summary>A wallet of exactly this many credits, filled as the GM tool AddSoftCurrency does.</summary>
    static void GiveCredits(double credits)
    {
        GameEconomic.ResetSoftCurrency(0);
        GameEconomic.AddSoftCurrency(credits);
    }

    /// <summary>The step tab of the genetic modification panel, selected by default as on the main screen.</summary>
    static void SelectStep(HeroLevelUpType step)
    {
        GameObject panel = new GameObject("GeneticModifation");
        panel.SetActive(false);
        GeneticModifation genetic = panel.AddComponent<GeneticModifation>();
        GameObject tabObject = new GameObject("Tab");
        tabObject.SetActive(false);
        GeneticModifationTab tab = tabObject.AddComponent<GeneticModifationTab>();
        tab.genetic = genetic;
        tab.step = step;
        tab.defaultSelected = true;
        tabObject.SetActive(true);
    }

    /// <summary>A hero row's button (kept inactive: its handler is called as its collider would).</summary>
    static ButtonHeroLevelUp HeroRow(Hero hero)
    {
        ButtonHeroLevelUp button = GameRun.Screen<ButtonHeroLevelUp>();
        button.restoreInfo.timeRevive = GameRun.Widget<UILabel>(button.gameObject);
        button.restoreInfo.reviveCrystal = GameRun.Widget<UILabel>(button.gameObject);
        button.Init(hero);
        return button;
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
    public void TheAniformButtonLevelsUpByTheStepThenUnlocksTheNextSpecial()
    {
        GameRun.Start();
        GiveCredits(1e6);
        SelectStep(HeroLevelUpType.Add_10);
        FightRuntime player = FightMgr.Instance.player;
        int level = PlayerDataMgr.Instance.monsterLevel;
        double cost = MonsterLevelUp.GetCost();
        double damage = player.ActiveDamage;
        int raisedTo = 0;
        Action<int, double> onLevelUp = (l, credits) => raisedTo = l;
        MonsterLevelUp.onMonsterLevelUp += onLevelUp;

        GameObject buttonObject = new GameObject("ButtonAniformLevelUp");
        buttonObject.SetActive(false);
        ButtonAniformLevelUp button = buttonObject.AddComponent<ButtonAniformLevelUp>();
        try
        {
            button.LevelUpMonster();
        }
        finally
        {
            MonsterLevelUp.onMonsterLevelUp -= onLevelUp;
        }

        Assert.Equal(level + 10, PlayerDataMgr.Instance.monsterLevel);
        Assert.Equal(level + 10, raisedTo);
        Assert.Equal(1e6 - cost, GameEconomic.SoftCurrency);
        Assert.True(player.ActiveDamage > damage);

        // Past the first special's unlock level the button unlocks it for its price.
        AniformSpecialMgr specials = AniformSpecialModule.Instance.SpecialMgr;
        AniformSpecial special = specials.GetByIndex(specials.GetNextLockedSpecial());
        Assert.Equal(MonsterLevelUp.State.UnlockSpecial, MonsterLevelUp.GetState());
        double credits = GameEconomic.SoftCurrency;
        button.LevelUpMonster();
        Assert.True(special.IsUnlocked());
        Assert.Equal(credits - Formular.Ceil(special.UnlockCost), GameEconomic.SoftCurrency);
        Assert.Equal(MonsterLevelUp.State.LevelUpMonster, MonsterLevelUp.GetState());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HeroesAppearAsCreditsGrowAndTheRowUnlocksThenLevelsUpAHero()
    {
        GameRun.Start();
        HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
        Hero hero = heroMgr.GetByIndex(0);
        // Costs 50, 175, 700, 3K: every affordable hero and the first one beyond appear.
        GiveCredits(200);
        Assert.True(heroMgr.GetByIndex(2).IsAppeared());
        Assert.False(heroMgr.GetByIndex(3).IsAppeared());

        heroMgr.LevelUpType = HeroLevelUpType.Add_1;
        ButtonHeroLevelUp row = HeroRow(hero);
        Assert.Equal(HeroStatus.State.UnlockHero, hero.Status.GetState());
        Assert.True(hero.Status.ShouldShowNew());
        double cost = hero.Status.GetCost();
        int unlocked = 0;
        Action<int> onUnlock = id => unlocked = id;
        Hero.onHeroUnlock += onUnlock;
        try
        {
            row.LevelUpHero();
        }
        finally
        {
            Hero.onHeroUnlock -= onUnlock;
        }
        Assert.Equal(hero.HeroId, unlocked);
        Assert.Equal(1, hero.Level);
        Assert.Equal(200 - cost, GameEconomic.SoftCurrency);
        Assert.True(hero.DPS > 0);
        Assert.Equal(hero.DPS, heroMgr.TotalDPS);

        Assert.Equal(HeroStatus.State.LevelUpHero, hero.Status.GetState());
        cost = hero.Status.GetCost();
        double added = hero.Status.GetDtDPS();
        double credits = GameEconomic.SoftCurrency;
        double dps = heroMgr.TotalDPS;
        row.LevelUpHero();
        Assert.Equal(2, hero.Level);
        Assert.Equal(credits - cost, GameEconomic.SoftCurrency);
        Assert.Equal(dps + added, heroMgr.TotalDPS, 6);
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
    public void AKnockedOutHeroLeavesTheTotalAndIsRevivedForCrystals()
    {
        GameRun.Start();
        Hero hero = FirstHeroAt(5);
        HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
        int died = 0;
        Action<int, int> onDie = (id, time) => died = id;
        Hero.onHeroDie += onDie;
        try
        {
            Assert.True(heroMgr.KillHeroRandomly());
        }
        finally
        {
            Hero.onHeroDie -= onDie;
        }
        Assert.Equal(hero.HeroId, died);
        Assert.False(hero.IsAlive());
        Assert.Equal(0, heroMgr.TotalDPS);
        int reviveTime = Formular.CalculateHeroReviveTime(5, PlayerDataMgr.Instance.currentStage);
        Assert.InRange(hero.TimeToRevive - TimeUtil.CurrentTimestamp, reviveTime - 1, reviveTime);

        DialogGeneticKnockedOut dialog = GameRun.Screen<DialogGeneticKnockedOut>();
        dialog.Init(hero);
        int cost = int.Parse(dialog.restoreCredit.text);
        float discount = ChaosModule.commonParamCfg.GetFloat("GeneticRestoreCrystalDiscount");
        Assert.Equal(Mathf.RoundToInt(int.Parse(dialog.initRestoreCredit.text) * discount), cost);
        Assert.True(cost > 0);

        // Too few crystals open the crystal purchase and the hero stays knocked out.
        GameEconomic.ResetHardCurrency(cost - 1);
        dialog.RestoreHero();
        Assert.False(hero.IsAlive());
        Assert.Equal(cost - 1, GameEconomic.HardCurrency);
        Assert.Equal(UIObjects.UIScreen.DialogCrystalPurchase, TUIScreenMgr.Instance.GetCurrentScreen());

        GameEconomic.ResetHardCurrency(cost + 3);
        dialog.RestoreHero();
        Assert.True(hero.IsAlive());
        Assert.Equal(3, GameEconomic.HardCurrency);
        Assert.Equal(hero.DPS, heroMgr.TotalDPS);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AKnockedOutHeroWaitsForItsTimerThenRevivesForFree()
    {
        GameRun.Start();
        Hero hero = FirstHeroAt(5);
        hero.Die();

        GeneticRestore timer = GameRun.Screen<GeneticRestore>(true);
        timer.Init(hero);
        GameRun.Frames(3);
        Assert.False(hero.IsAlive());
        int left = hero.TimeToRevive - TimeUtil.CurrentTimestamp;
        Assert.InRange(timer.cost, Formular.CalculateHeroReviveCost(left), Formular.CalculateHeroReviveCost(left + 1));
        Assert.True(timer.cost > 0);

        // The revive time has passed (as when a saved game is loaded later).
        Hero.Data data = hero.ToData();
        data.timeToRevive = TimeUtil.CurrentTimestamp - 1;
        hero.SetData(data);
        timer.Init(hero);
        GameRun.Frames(1);
        Assert.True(hero.IsAlive());
        Assert.Equal(hero.DPS, HeroModule.Instance.HeroMgr.TotalDPS);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALivingHeroAddsItsHitToThePlayersPassivePoolEveryCooldown()
    {
        GameRun.Start();
        Hero hero = FirstHeroAt(1);
        FightRuntime player = FightMgr.Instance.player;

        FightHero fightHero = GameRun.Screen<FightHero>();
        fightHero.SetUI(hero);
        fightHero.gameObject.SetActive(true);

        double drained = player.PassiveDamage;
        int frames = (int)Math.Ceiling(hero.CooldownTime / GameRun.FrameSeconds) + 2;
        GameRun.Frames(frames);
        Assert.Equal(hero.DPH, player.PassiveDamage);

        hero.Die();
        GameRun.Frames(frames);
        Assert.Equal(0, player.PassiveDamage);
        Assert.Empty(Engine.Exceptions);
    }
}
