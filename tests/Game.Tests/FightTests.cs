/*
 * Plays the fight through its inputs and simulated time. Taps go through Engine.Tap, buttons
 * through GameRun.Press or SendMessage, and time through Engine.Frame, GameRun.Frames and
 * GameRun.Until; the tests then read FightMgr's state, the HUD's labels, the stats and static
 * events. The helpers build on each other: Tap is one accepted touch, Kill taps until the opponent
 * dies and waits for the next, KillUntil repeats Kill up to a fight state, ToStage repeats boss
 * fights up to a stage, and Strong makes taps lethal. Handlers added to static events are taken
 * off again, and most tests end by expecting Engine to have recorded no exception.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The fight from the start, on the Main screen's HUD that the start shows. The placeholder clips
/// send the animation events (the hit points, the deaths' ends), so the tests only tap and wait.
/// </summary>
public class FightTests
{
    static FightMgr Fight { get { return FightMgr.Instance; } }

    static FightHpController Hud { get { return FightInfo.Instance.hpController; } }

    /// <summary>The start, then the frame in which the Main screen's scripts start.</summary>
    static void Start()
    {
        GameRun.Start();
        GameRun.Frames(1);
    }

    static void Tap()
    {
        Engine.Tap(new Vector2(640, 360));
        // TouchNotifier takes one touch each 40 ms.
        GameRun.Frames(2);
    }

    /// <summary>A tap kills at once (as a large skill tree bonus would).</summary>
    static void Strong()
    {
        // UpdatePlayerDamage recomputes ActiveDamage after the bonus is set, so the next tap
        // already carries it.
        BuffVars.SkillTree_AddTapDamage = 1e9;
        Fight.UpdatePlayerDamage();
    }

    /// <summary>Taps until a hit point kills the opponent, then waits for the next one.</summary>
    static void Kill()
    {
        // Keeps a reference to the dying opponent so Until can wait for FightMgr to swap in a new
        // one; the loop ends only when that opponent is dead.
        FightRuntime enemy = Fight.enemy;
        while (!enemy.isDead)
            Tap();
        GameRun.Until(() => Fight.enemy != enemy);
    }

    static void KillUntil(FightMgr.State state)
    {
        // At most 20 kills; after that the assertion reports a state that was not reached instead
        // of looping on.
        for (int i = 0; i < 20 && Fight.GetState() != state; i++)
            Kill();
        Assert.Equal(state, Fight.GetState());
    }

    /// <summary>Plays through the stages (each boss killed) up to the given one.</summary>
    static void ToStage(int stage)
    {
        // Each pass fights to the boss and kills it, which the boss test shows moves currentStage
        // up by one.
        while (PlayerDataMgr.Instance.currentStage < stage)
        {
            KillUntil(FightMgr.State.BossFight);
            Kill();
        }
    }

    static Stats Stat(StatsType type)
    {
        // List.Find gives null when no stat has that type.
        return StatsModule.Instance.StatsMgr.GetAllStats().Find(s => s.StatsType == type);
    }

    static void Collect()
    {
        // One frame as long as DropItemAppearTime lets the drop appear, and 40 more frames let it
        // fly to the HUD's counter and reach the wallet.
        Engine.Frame(ChaosModule.commonParamCfg.GetFloat("DropItemAppearTime"));
        GameRun.Frames(40);
    }

    [Fact]
    public void ATapDealsTheActiveDamageAndACriticalItsRate()
    {
        Start();
        // The starting ActiveDamage must equal the formula's value at the current level.
        Assert.Equal(Formular.CalculateActiveDamage(PlayerDataMgr.Instance.monsterLevel), Fight.player.ActiveDamage);
        var hits = new List<bool>();
        Action<double, bool, bool> onTap = (damage, crit, special) => hits.Add(crit);
        FightMgr.OnEnemyTapDamaged += onTap;
        // A touch on the screen, through FingerGestures and TouchNotifier.
        double hp = Fight.enemy.CurrentHP;
        Tap();
        Assert.Single(hits);
        // Whether the tap was critical comes from the event; a critical multiplies the damage, so
        // 10 damage at a rate of 2 takes 20 HP. HP is compared to 6 decimals.
        double damage = Fight.player.ActiveDamage * (hits[0] ? Fight.player.CriticalHitDamageRate : 1);
        Assert.Equal(hp - damage, Fight.enemy.CurrentHP, 6);

        // A crit chance bonus of 10000 makes the next tap critical and adds one to
        // NumberOfCriticalHits.
        BuffVars.SkillTree_AddCritChance = 10000;
        double crits = Stat(StatsType.NumberOfCriticalHits).GetCurValue();
        hp = Fight.enemy.CurrentHP;
        Tap();
        Assert.True(hits[1]);
        Assert.Equal(hp - Fight.player.ActiveDamage * Fight.player.CriticalHitDamageRate, Fight.enemy.CurrentHP, 6);
        Assert.Equal(crits + 1, Stat(StatsType.NumberOfCriticalHits).GetCurValue());

        // TouchMachine's taps play no effect and never crit.
        hp = Fight.enemy.CurrentHP;
        // Running for 0.1 s inside a 0.15 s frame is expected to give exactly two taps. Both are
        // non-critical even though the crit bonus is still 10000, and each deals plain
        // ActiveDamage.
        TouchMachine.Work(0.1f, TouchMachine.TriggerType.GMTool);
        Engine.Frame(0.15f);
        TouchMachine.Stop();
        Assert.Equal(new[] { false, false }, hits.GetRange(2, hits.Count - 2));
        Assert.Equal(hp - 2 * Fight.player.ActiveDamage, Fight.enemy.CurrentHP, 6);
        Assert.Empty(Engine.Exceptions);
        FightMgr.OnEnemyTapDamaged -= onTap;
    }

    [Fact]
    public void AnOpponentDiesOnTheHitPointItsCreditsReachTheWalletAndTheNextOneComes()
    {
        Start();
        FightRuntime first = Fight.enemy;
        // The label shows the zero-based index plus one over ten, so the first opponent reads
        // "1/10 " and the second "2/10 ".
        Assert.StartsWith("1/10 ", Hud.opponentName.text);
        // The drop is computed for stage 1 and the first opponent's type before it dies.
        double drop = Formular.SoftCurrencyDrop(1, first.aniformType);
        var dead = new List<AniformType>();
        Action<AniformType> onDead = dead.Add;
        FightMgr.OnEnemyDead += onDead;
        // Taps alone take the HP below zero; the death waits for a tap clip's hit point.
        while (!first.isDead)
            Tap();
        FightMgr.OnEnemyDead -= onDead;
        // There is exactly one death event, for a common opponent, and the credits are not in the
        // wallet yet.
        Assert.Equal(new[] { AniformType.EnemyCommon }, dead);
        Assert.Equal(0, GameEconomic.SoftCurrency);

        // The credits fly to the HUD's counter after DropItemAppearTime.
        Collect();
        // The wallet, the credits stat and the HUD counter must all show exactly that drop.
        Assert.Equal(drop, GameEconomic.SoftCurrency, 6);
        Assert.Equal(drop, Stat(StatsType.NumberOfCreditsCollected).GetCurValue(), 6);
        Assert.Equal(GameParse.UnitStringFromDouble(drop), FightInfo.Instance.softCurrency.text);

        // The next one comes at the end of the death's clip.
        GameRun.Until(() => Fight.enemy != first);
        // Index 1 is the second opponent, which must be at full HP in a common fight.
        Assert.Equal(1, PlayerDataMgr.Instance.currentStageMonsterIndex);
        Assert.Equal(Fight.enemy.TotalHP, Fight.enemy.CurrentHP);
        Assert.Equal(FightMgr.State.CommonFight, Fight.GetState());
        Assert.StartsWith("2/10 ", Hud.opponentName.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TenOpponentsThenTheBossWhoseDeathMovesToTheNextStageWhichSubmitsItsScoreAndStartsTheDrones()
    {
        Start();
        Strong();
        int killed = 0;
        Action<AniformType> onDead = type => killed++;
        FightMgr.OnEnemyDead += onDead;
        // Ten deaths, counted by the event, come before the boss.
        KillUntil(FightMgr.State.BossFight);
        FightMgr.OnEnemyDead -= onDead;
        Assert.Equal(10, killed);
        Assert.Equal(AniformType.EnemyBoss, Fight.enemy.aniformType);
        // The HUD's buttonYeid is shown during the boss fight; the leaving test presses it to turn
        // to Farming.
        Assert.True(Hud.buttonYeid.activeSelf);

        var scores = new List<int>();
        Action<LeaderBoardInfo> onScore = info => scores.Add(info.GetData());
        LeaderBoardModule.onLeaderBoardDataUpdate += onScore;
        // Killing the boss moves the game to stage 2 in a common fight, with stage 2's common HP
        // and the arena label "2".
        Kill();
        LeaderBoardModule.onLeaderBoardDataUpdate -= onScore;
        Assert.Equal(2, PlayerDataMgr.Instance.currentStage);
        Assert.Equal(FightMgr.State.CommonFight, Fight.GetState());
        Assert.Equal(Formular.CalculateOpponentHp(2, AniformType.EnemyCommon), Fight.enemy.TotalHP);
        Assert.Equal("2", FightInfo.Instance.fightArena.currentStage.text);
        // (one report per game started in this process: the modules never leave the static event)
        Assert.NotEmpty(scores);
        // Each report must carry stage 2.
        Assert.All(scores, score => Assert.Equal(2, score));
        Assert.Equal(2, Stat(StatsType.HighestStageEver).GetCurValue());
        // Stage 2 is DroneAppearStartStage: the drone timer runs.
        Assert.True(FightDropController.Instance.IsInvoking("InvertAppearDrone"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheBossTimerRunningOutEndsInFinishMoveWhoseDeathIsCoveredAndRevivedIntoFarming()
    {
        Start();
        Strong();
        KillUntil(FightMgr.State.BossFight);
        float fury = -1;
        Action<float> onFury = f => fury = f;
        FightMgr.OnUpdateBossFury += onFury;
        var defeated = new List<AniformType>();
        Action<AniformType> onDefeated = defeated.Add;
        FightMgr.OnPlayerDefeated += onDefeated;
        // Half the time limit passed in one frame is expected to read as a fury of 0.5, compared
        // to one decimal.
        Engine.Frame(PlayerDataMgr.Instance.BossFightTimeLimit / 2);
        Assert.Equal(0.5f, fury, 1);
        // The other half plus one second runs past the limit, which turns the fight to FinishMove
        // and hides buttonYeid.
        Engine.Frame(PlayerDataMgr.Instance.BossFightTimeLimit / 2 + 1);
        Assert.Equal(FightMgr.State.FinishMove, Fight.GetState());
        Assert.False(Hud.buttonYeid.activeSelf);

        // No tap damage in FinishMove; the hit of the boss's special clip defeats the player.
        double hp = Fight.enemy.CurrentHP;
        Tap();
        // The tap must leave the boss's HP unchanged.
        Assert.Equal(hp, Fight.enemy.CurrentHP);
        GameRun.Until(() => Fight.player.isDead);
        // The defeat event must report the boss as the one that beat the player.
        Assert.Equal(new[] { AniformType.EnemyBoss }, defeated);

        // The defeat clip starts the HUD's black cover; behind it the next farming opponent comes and
        // the player revives.
        GameObject cover = FightInfo.Instance.blackCoverEffect.backSprite.gameObject;
        // First the cover shows; then the state reaches Farming with the cover hidden, the player
        // alive, a common opponent and the boss-fight button shown.
        GameRun.Until(() => cover.activeSelf);
        GameRun.Until(() => Fight.GetState() == FightMgr.State.Farming);
        Assert.False(cover.activeSelf);
        Assert.False(Fight.player.isDead);
        Assert.Equal(AniformType.EnemyCommon, Fight.enemy.aniformType);
        Assert.True(Hud.buttonBossFight.activeSelf);
        // The first defeat by a boss explains itself once.
        Assert.Equal(Localization.Get("FirstDefeatedByBossHint"), Message().labelMessage.text);
        FightMgr.OnUpdateBossFury -= onFury;
        FightMgr.OnPlayerDefeated -= onDefeated;
        Assert.Empty(Engine.Exceptions);
    }

    static DialogMessage Message()
    {
        // Fails the calling test unless the dialog is the current screen, then fetches its
        // DialogMessage component through ScreenFactory.
        Assert.Equal(UIObjects.UIScreen.DialogMessage, TUIScreenMgr.Instance.GetCurrentScreen());
        return ScreenFactory.Instance.LoadElement(UIObjects.UIScreen.DialogMessage).GetComponent<DialogMessage>();
    }

    [Fact]
    public void TheLastStagesBossKilledShowsTheMaxStageHintWhoseOKStartsFarming()
    {
        Start();
        Strong();
        KillUntil(FightMgr.State.BossFight);
        int maxStage = ChaosModule.commonParamCfg.GetInt("MaxStage");
        // Setting the stage to MaxStage during the boss fight makes this boss count as the last
        // stage's boss.
        PlayerDataMgr.Instance.currentStage = maxStage;
        FightRuntime boss = Fight.enemy;
        while (!boss.isDead)
            Tap();
        // At the end of its death clip.
        GameRun.Until(() => TUIScreenMgr.Instance.GetCurrentScreen() == UIObjects.UIScreen.DialogMessage);
        DialogMessage hint = Message();
        Assert.Equal(Localization.Get("HintMaxStage"), hint.labelMessage.text);
        // The hint must appear while the state is still BossFight.
        Assert.Equal(FightMgr.State.BossFight, Fight.GetState());

        // OK must lead to Farming, and the stage must stay at MaxStage.
        GameRun.Press(hint, "Buttons/ButtonOK");
        GameRun.Until(() => Fight.GetState() == FightMgr.State.Farming);
        Assert.Equal(maxStage, PlayerDataMgr.Instance.currentStage);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LeavingTheBossFarmsWithTheChestFromItsStageUntilTheBossIsCalledBack()
    {
        Start();
        Strong();
        // Stage 3 is where the check expects the chest can come.
        ToStage(3);
        KillUntil(FightMgr.State.BossFight);
        // Leaving the boss turns the fight to Farming with a non-boss opponent and shows the
        // boss-fight button.
        GameRun.Press(Hud.buttonYeid.transform);
        Assert.Equal(FightMgr.State.Farming, Fight.GetState());
        // (a common opponent, or the chest by its base chance)
        Assert.NotEqual(AniformType.EnemyBoss, Fight.enemy.aniformType);
        Assert.True(Hud.buttonBossFight.activeSelf);

        // From HVTStartStage the chest comes by BaseHVTAppearChance + SkillTree_AddHighValueChance.
        BuffVars.SkillTree_AddHighValueChance = 100;
        // With 100 added to the chest chance, the next opponent is expected to be the chest, and
        // farming kills must leave the stage at 3.
        Kill();
        Assert.Equal(FightMgr.State.Farming, Fight.GetState());
        Assert.Equal(3, PlayerDataMgr.Instance.currentStage);
        Assert.Equal(AniformType.EnemyChest, Fight.enemy.aniformType);
        Assert.Equal(Formular.CalculateOpponentHp(3, AniformType.EnemyChest), Fight.enemy.TotalHP);

        // The boss-fight button must bring the boss fight back at once and hide itself.
        GameRun.Press(Hud.buttonBossFight.transform);
        Assert.Equal(FightMgr.State.BossFight, Fight.GetState());
        Assert.Equal(AniformType.EnemyBoss, Fight.enemy.aniformType);
        Assert.False(Hud.buttonBossFight.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AChampionBeatenWithinThreeSecondsCountsItsAchievementAndTheArenaChangesAfterIt()
    {
        Start();
        Strong();
        // Stage 5's boss is expected to be a champion.
        ToStage(5);
        KillUntil(FightMgr.State.BossFight);
        Assert.Equal(AniformType.EnemyChampion, Fight.enemy.aniformType);

        var progress = new List<AchievementInfo>();
        // Uses the event's own delegate type, to which the method group converts.
        AchievementModule.onAchievementsProgressHandler onProgress = progress.Add;
        AchievementModule.onAchievementsProgress += onProgress;
        FightRuntime champion = Fight.enemy;
        while (!champion.isDead)
            Tap();
        AchievementModule.onAchievementsProgress -= onProgress;
        // (as the leaderboard: one report per game started in this process)
        Assert.NotEmpty(progress);
        // Each report must be the champion achievement.
        Assert.All(progress, a => Assert.Equal("ach_beat_champion", a.GetId));
        Assert.Equal(1, Stat(StatsType.NumberOfChampionsDefeated).GetCurValue());

        // Stage 6 opens a new arena: the HUD's stage switch shows its name, then the fight goes on.
        UIFightArena arena = FightInfo.Instance.fightArena;
        GameRun.Until(() => arena.switchStage.gameObject.activeSelf);
        // The stage switch must show stage 6's arena name, trimmed.
        Assert.Equal(ChaosModule.stageCfg.GetArenaNameByStage(6).Trim(), arena.stageName.text);
        // The fight moves on to stage 6; the switch then hides with the label at "6", and the next
        // kill makes the index 1.
        GameRun.Until(() => Fight.enemy != champion);
        Assert.Equal(6, PlayerDataMgr.Instance.currentStage);
        Assert.Equal(FightMgr.State.CommonFight, Fight.GetState());
        GameRun.Until(() => !arena.switchStage.gameObject.activeSelf);
        Assert.Equal("6", arena.currentStage.text);
        Kill();
        Assert.Equal(1, PlayerDataMgr.Instance.currentStageMonsterIndex);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheInstantKillOpensThePurchaseWithoutCrystalsElseKillsForThem()
    {
        Start();
        // max(MinInstantKill, MaxInstantKill - MaxInstantKill*m1/(m2*stage+m1)) at stage 1: max(5, 50 - 45)
        Assert.Equal("5", Hud.killPrice.text);

        // With no crystals, the kill button opens the crystal purchase and the opponent lives.
        GameRun.Press(Hud.buttonKill.transform);
        Assert.Equal(UIObjects.UIScreen.DialogCrystalPurchase, TUIScreenMgr.Instance.GetCurrentScreen());
        Assert.False(Fight.enemy.isDead);

        // 7 crystals at a price of 5 leave 2, and the press must hide the kill button and show its
        // message.
        GameEconomic.AddHardCurrency(7);
        GameRun.Press(Hud.buttonKill.transform);
        Assert.Equal(2, GameEconomic.HardCurrency);
        Assert.False(Hud.buttonKill.activeSelf);
        Assert.NotEmpty(ScreenMainMgr.Instance.fluryKillButtonMessage.text);
        // One frame as long as FastKillVFXTime kills the opponent; Collect then brings stage 1's
        // common drop.
        Engine.Frame(ChaosModule.commonParamCfg.GetFloat("FastKillVFXTime"));
        Assert.True(Fight.enemy.isDead);
        Assert.True(Fight.enemy.CurrentHP <= 0);
        Collect();
        Assert.Equal(Formular.SoftCurrencyDrop(1, AniformType.EnemyCommon), GameEconomic.SoftCurrency, 6);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnOpponentTappedToDeathBeforeTheInstantKillFiresDiesOnce()
    {
        Start();
        int deaths = 0;
        Action<AniformType> onDead = type => deaths++;
        FightMgr.OnEnemyDead += onDead;
        try
        {
            // Exactly the price, so the press buys the instant kill.
            GameEconomic.AddHardCurrency(5);
            GameRun.Press(Hud.buttonKill.transform);
            // Strong, applied after the purchase, lets the taps kill before the instant kill's
            // frame.
            Strong();
            while (!Fight.enemy.isDead)
                Tap();
            Engine.Frame(ChaosModule.commonParamCfg.GetFloat("FastKillVFXTime"));
            Collect();
        }
        finally
        {
            FightMgr.OnEnemyDead -= onDead;
        }
        // There must be one death event and one drop, though both the taps and the instant kill
        // aimed at the same opponent.
        Assert.Equal(1, deaths);
        Assert.Equal(Formular.SoftCurrencyDrop(1, AniformType.EnemyCommon), GameEconomic.SoftCurrency, 6);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnUnlockedGMsHudItemFeedsTheAutoAttacksThatKillWithoutATap()
    {
        Start();
        Hero hero = HeroModule.Instance.HeroMgr.GetByIndex(0);
        // No GM item is on the HUD before the unlock.
        Assert.Null(GameObject.Find("FightGeneticItem_00"));
        // Exactly the hero's cost.
        GameEconomic.AddSoftCurrency(hero.Status.GetCost());
        // What the hero row's button calls.
        Assert.True(hero.LevelUpOrUnlockSkill());
        // The unlocked GM's item must appear under Heroes/Left.
        Assert.NotNull(GameObject.Find("Heroes/Left/FightGeneticItem_00"));

        // Before the first GM the opponent only teased; now the two sides attack in turn, and the
        // player's hit points deal the pool that the GM's HUD item fills every cooldown.
        int taps = 0;
        Action<double, bool, bool> onTap = (damage, crit, special) => taps++;
        FightMgr.OnEnemyTapDamaged += onTap;
        // Waits until two opponents have died with no tap event at all; the total DPS label must
        // then show the player's passive damage per second.
        GameRun.Until(() => PlayerDataMgr.Instance.currentStageMonsterIndex == 2);
        FightMgr.OnEnemyTapDamaged -= onTap;
        Assert.Equal(0, taps);
        Assert.Equal(GameParse.UnitStringFromDouble(Fight.player.PassiveDamagePerSecond), FightInfo.Instance.labelTotalDPS.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheSpecialsBarActivatesABurstThatHitsOnTheClipAndEndsWithIt()
    {
        Start();
        AniformSpecial burst = AniformSpecialModule.Instance.SpecialMgr.GetByIndex(0);
        // The first special must be a burst.
        Assert.Equal(AniformSpecial.EffectType.BurstDamage, burst.GetEffectType());
        // The aniform button's level-ups up to the special's level, then its unlock.
        GameEconomic.AddSoftCurrency(1e6);
        // Each DoIt must succeed, so a refused level-up fails the test instead of looping.
        while (!burst.IsUnlocked())
            Assert.True(MonsterLevelUp.DoIt());

        var completed = new List<bool>();
        Action<bool> onComplete = completed.Add;
        AnimationController.OnSpecialAnimComplete += onComplete;
        FightRuntime enemy = Fight.enemy;
        // Clicking the special's HUD item must activate it and start the special play.
        GameObject.Find("FightSpecialItem_00").SendMessage("OnClick");
        Assert.Equal(AniformSpecial.State.Active, burst.GetState());
        Assert.True(Fight.IsPlaySpecial);
        // The clip's hit point deals the tap damage times the burst's value.
        GameRun.Until(() => enemy.isDead);
        Assert.True(enemy.CurrentHP <= 0);
        // The completion event must report true exactly once, after which the special play ends
        // and the player returns to idle.
        GameRun.Until(() => completed.Count > 0);
        AnimationController.OnSpecialAnimComplete -= onComplete;
        Assert.Equal(new[] { true }, completed);
        Assert.False(Fight.IsPlaySpecial);
        GameRun.Until(() => Fight.player.IsIdle);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AClickedDroneGivesItsRewardWithNoAdReady()
    {
        Start();
        // Neither an interstitial nor a video ad is ready.
        Assert.False(ADModule.Instance.InterstitialADMgr.IsADReady());
        Assert.False(ADModule.Instance.VideoADMgr.IsADReady());
        int booms = 0;
        FightDropController.OnDronBoomHandler onBoom = () => booms++;
        FightDropController.onDronBoom += onBoom;
        // Spawns a drone, gives it two frames, then finds it under the drop root.
        FightDropController.Instance.DroneAppear();
        GameRun.Frames(2);
        DroneClick drone = FightDropController.Instance.dropEventRoot.GetComponentInChildren<DroneClick>();
        Assert.NotNull(drone);
        // Pressing the drone must fire the boom event once and count one exploded drone.
        GameRun.Press(drone);
        FightDropController.onDronBoom -= onBoom;
        Assert.Equal(1, booms);
        Assert.Equal(1, Stat(StatsType.NumberOfDronesExploded).GetCurValue());

        // At stage 1 the one drop without a video: 10 times the stage's credits, after no interstitial.
        Collect();
        Assert.Equal(Formular.CalculateStageBaseSoftCurrency(1) * 10, GameEconomic.SoftCurrency, 6);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AMissionGoalReachedPaysItsCrystalsAndItsDamageBonusFromItsRow()
    {
        Start();
        // The mission tab lists the missions; the third, RecordTaps: 100 taps for 1 crystal and 1% damage.
        GameRun.Press("ButtonMission");
        // MissionItem_02 is the third row, and it belongs to mission id 3.
        MissionItem row = GameObject.Find("MissionTab/Grid/MissionItem_02").GetComponent<MissionItem>();
        Mission taps = MissionModule.Instance.MissionMgr.GetById(3);
        // The row must show that mission's localized description, and its claim button stays
        // hidden before the goal.
        Assert.Equal(taps.GetCurFormatedLocalizedDesc(), row.missionInfo.desc.text);
        Assert.False(row.acquireButton.activeSelf);

        double damage = Fight.player.ActiveDamage;
        // Exactly the goal's number of taps, each followed by two frames.
        for (int i = 0; i < taps.GetCurGoal(); i++)
            Tap();
        Assert.True(row.acquireButton.activeSelf);
        Assert.True(ScreenMainMgr.Instance.missionNewSprite.enabled);

        // Claiming must pay 1 crystal, move the mission to stage 1, raise ActiveDamage by 1 %
        // (×1.01), count one completed mission and hide the claim button.
        GameRun.Press(row, "ButtonClaim");
        Assert.Equal(1, GameEconomic.HardCurrency);
        Assert.Equal(1, taps.GetCurStage());
        Assert.Equal(damage * 1.01, Fight.player.ActiveDamage, 6);
        Assert.Equal(1, Stat(StatsType.NumberOfMissionsCompleted).GetCurValue());
        Assert.False(row.acquireButton.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TimePlayedCountsWithoutThePause()
    {
        Start();
        double start = Stat(StatsType.TimePlayed).GetCurValue();
        // 10 s counted, 100 s paused and not counted, then 1 s counted gives start + 11, compared
        // to whole units.
        Engine.Frame(10f);
        Engine.Pause(true);
        Engine.Frame(100f);
        Engine.Pause(false);
        Engine.Frame(1f);
        Assert.Equal(start + 11, Stat(StatsType.TimePlayed).GetCurValue(), 0);
    }

    [Fact]
    public void TheFormulasGiveTheTablesValuesWithTheBuffVars()
    {
        Start();
        AniformCfg.AniformPrototype me = PlayerDataMgr.Instance.PlayerMonster.monsterCfg;
        // HP: HPBase1^stage * AniformHPMultiplier times the enemy_hp_cfg (or chest) factor.
        Assert.Equal(6, Formular.CalculateOpponentHp(1, AniformType.EnemyCommon));
        Assert.Equal(241, Formular.CalculateOpponentHp(7, AniformType.EnemyBoss));
        Assert.Equal(208, Formular.CalculateOpponentHp(5, AniformType.EnemyChampion));
        Assert.Equal(33, Formular.CalculateOpponentHp(3, AniformType.EnemyChest));
        Assert.Equal(1828643311, Formular.CalculateOpponentHp(60, AniformType.EnemyCommon));

        // Credits: the stage base times the type's factor, rounded up.
        Assert.Equal(3, Formular.SoftCurrencyDrop(1, AniformType.EnemyCommon));
        Assert.Equal(76, Formular.SoftCurrencyDrop(7, AniformType.EnemyBoss));
        Assert.Equal(75, Formular.SoftCurrencyDrop(5, AniformType.EnemyChampion));
        // The chest's drop is expected to be the aniform's creditDropFromHighValueOpponent percent
        // of 46.19265, rounded up.
        Assert.Equal(Math.Ceiling(46.19265 * me.creditDropFromHighValueOpponent / 100), Formular.SoftCurrencyDrop(3, AniformType.EnemyChest));
        BuffVars.SkillTree_AddBossCredits = 100;
        // A 100 % boss credit bonus doubles the unrounded value before rounding up. A value x with
        // ceil(x) = 76 and ceil(2x) = 151 lies above 75 and at most 75.5, so the result is 151 and
        // not 2 × 76.
        Assert.Equal(151, Formular.SoftCurrencyDrop(7, AniformType.EnemyBoss));

        // Chips: the curve's gain over the last five stages, at least 1.
        int[] stages = { 10, 15, 30, 50 }, chips = { 1, 1, 3, 5 };
        // Each stage is set on the player data first, since the chip formula reads currentStage.
        for (int i = 0; i < stages.Length; i++)
        {
            PlayerDataMgr.Instance.currentStage = stages[i];
            Assert.Equal(chips[i], Formular.CalculateChampionDroppedDNA());
        }

        // Tap damage: level * TapDamageMultiplier^level with the aniform's bonuses, then the BuffVars.
        double level10 = 16.288939 * me.tapDamageBonus / 100 * me.allDamageBonus / 100;
        // The aniform's tap and all-damage percents scale the level-10 base of 16.288939.
        Assert.Equal(level10, Formular.CalculateActiveDamage(10), 4);
        BuffVars.SkillTree_AddTapDamage = 30;
        BuffVars.Mission_BonusDPSPercent = 10;
        BuffVars.Mission_BonusDPS = 7;
        // The percent bonuses multiply and the flat one is added last; for example, a level10 of
        // 20 gives 20 × 1.3 × 1.1 + 7 = 35.6.
        Assert.Equal(level10 * 1.3 * 1.1 + 7, Formular.CalculateActiveDamage(10), 4);

        // Criticals: the chances add up; the damage bonuses scale the aniform's critical part.
        BuffVars.Genetic_CritChance = 3;
        BuffVars.Special_CriticalChanceBoost = 4;
        BuffVars.SkillTree_AddCritChance = 5;
        // 3 + 4 + 5 = 12 points are added to the aniform's chance, and dividing by 100 turns the
        // total into a fraction.
        Assert.Equal((me.criticalHitChance + 12) / 100f, Fight.player.CriticalHitChance, 5);
        BuffVars.Genetic_CritDamage = 20;
        BuffVars.SkillTree_AddCritDamage = 30;
        // The two damage bonuses add up to 50 % and scale the aniform's percent; for example,
        // criticalHitDamage 100 gives 1 + 1 × 1.5 = 2.5.
        Assert.Equal(1 + me.criticalHitDamage / 100f * 1.5f, Fight.player.CriticalHitDamageRate, 5);
        // A bonus never goes below zero.
        BuffVars.Special_TapGold -= 10;
        Assert.Equal(0, BuffVars.Special_TapGold);
    }

    [Fact]
    public void UnitStringsShowThreeDigitsAndReadBack()
    {
        // 999.6 rounds to "1000" with no suffix, while exactly 1000 takes the K.
        Assert.Equal("1000", GameParse.UnitStringFromDouble(999.6));
        Assert.Equal("1K", GameParse.UnitStringFromDouble(1000));
        Assert.Equal("12.34K", GameParse.UnitStringFromDouble(12345));
        Assert.Equal("1.23M", GameParse.UnitStringFromDouble(1234567));
        // 150AA for 1.5e20 puts AA at 10^18.
        Assert.Equal("150AA", GameParse.UnitStringFromDouble(1.5e20));
        // The Abs form drops the sign.
        Assert.Equal("5K", GameParse.UnitStringFromAbsDouble(-5000));

        Assert.Equal(1230000, GameParse.DoubleFromUnitString("1.23M"), 6);
        Assert.Equal(1.5e20, GameParse.DoubleFromUnitString("150AA"), 6);
        // Spaces around the number are ignored, and text that is not a number reads as 0.
        Assert.Equal(42, GameParse.DoubleFromUnitString(" 42 "));
        Assert.Equal(0, GameParse.DoubleFromUnitString("abc"));
    }
}
