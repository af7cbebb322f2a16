/*
 * Drives the evolve through the hero tab's level-up button. AtTheEvolve prepares a game one level
 * below the evolve special's unlock level, gives credits for one level-up and the unlock less a
 * chosen shortfall, presses once, and passes the button and special to the check. The checks
 * expect a funded press to run the evolve stage, change the monster id and evolve level, unlock
 * the special and start a timed all-DPS boost. A press one credit short, or a press at the last
 * evolve level, must leave the aniform as it is, and the boost must end after its row's time.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The evolve: at the unlock level of the special that the evolve table names, the aniform's
/// level-up button on the hero tab evolves it instead, through the evolve stage and its screen.
/// </summary>
public class EvolveTests
{
    /// <summary>
    /// After the start: the specials before the evolve's unlocked, the aniform one level below the
    /// evolve's, the hero tab opened by its button, credits for the level-up and the evolve but the
    /// missing ones, then the aniform row's level-up to that level.
    /// </summary>
    static void AtTheEvolve(double missing, Action<ButtonAniformLevelUp, AniformSpecial> run)
    {
        GameRun.Start();
        AniformSpecialMgr specials = AniformSpecialModule.Instance.SpecialMgr;
        // specialIndex is the position of this row's special in the specials list.
        EvlovePrototype row = EvloveModule.Instance.EvloveCfg.GetByItemId(PlayerDataMgr.Instance.EvolveLevel);
        // Unlocking every special before it makes the evolve's special the next locked one.
        for (int i = 0; i < row.specialIndex; ++i)
            specials.GetByIndex(i).Unlock();
        AniformSpecial special = specials.GetByIndex(row.specialIndex);
        // One level below, so the single press further down levels up onto the unlock level.
        PlayerDataMgr.Instance.monsterLevel = special.UnlockLevel - 1;

        GameObject.Find("Tabs/ButtonHero").SendMessage("OnClick");
        // One frame lets the opened tab build its rows before the button is looked up by path.
        GameRun.Frames(1);
        ButtonAniformLevelUp button = GameObject.Find("HeroTab/MonsterItem/ButtonAniformLevelUp").GetComponent<ButtonAniformLevelUp>();
        GameEconomic.ResetSoftCurrency(0);
        // GetCost is read at the level below, so it prices the coming level-up. For example, a
        // cost of 40 and an unlock cost of 99.2 (ceiled to 100) with missing 1 give 139, which
        // leaves 99 after the level-up, one short of the evolve.
        GameEconomic.AddSoftCurrency(MonsterLevelUp.GetCost() + Formular.Ceil(special.UnlockCost) - missing);
        GameRun.Press(button);
        // The first press must have been the level-up itself.
        Assert.Equal(special.UnlockLevel, PlayerDataMgr.Instance.monsterLevel);
        run(button, special);
        Assert.Empty(Engine.Exceptions);
    }

    static void PlayTheStage()
    {
        // At most ten one-second frames; if the stage is still running after them, the assertion
        // fails instead of looping on.
        for (int i = 0; i < 10 && EvolveStageMgr.isEvolveing; ++i)
            Engine.Frame(1f);
        Assert.False(EvolveStageMgr.isEvolveing);
    }

    [Fact]
    public void TheButtonEvolvesTheAniformUnlocksItsSpecialAndStartsTheDPSBoost()
    {
        AtTheEvolve(0, (button, special) =>
        {
            EvloveStatus status = EvloveStatus.Instance;
            // Before the press the button is in its evolve state: the evolve label is shown and
            // the cost label holds the ceiled unlock cost in unit notation.
            Assert.Equal(EvloveStatus.State.UnlockEvlove, status.GetState());
            Assert.True(button.labelEvolve.enabled);
            Assert.Equal(GameParse.UnitStringFromDouble(Formular.Ceil(special.UnlockCost)), button.costSoftCurrency.text);
            string id = PlayerDataMgr.Instance.MonsterId;
            double damage = FightMgr.Instance.player.ActiveDamage;
            int finished = 0;
            Action<int> onFinish = specialId => finished = specialId;
            GameEffect boost = null;
            Action<GameEffect> onBoost = effect => boost = effect;
            // Both events are static, so the handlers come off in finally even if a step throws,
            // which keeps them out of later games in this process.
            EvolveStageMgr.onEvloveFinish += onFinish;
            GameEffect.onEffectBegin += onBoost;
            try
            {
                GameRun.Press(button);
                Assert.True(EvolveStageMgr.isEvolveing);
                // The credits given were exactly the two prices, so the evolve spends all that is
                // left.
                Assert.Equal(0, GameEconomic.SoftCurrency);
                GameRun.Frames(2);
                // Two frames are needed for the evolve screen to become the current one.
                Assert.Equal(UIObjects.UIScreen.ScreenEvolve, TUIScreenMgr.Instance.GetCurrentScreen());
                PlayTheStage();
            }
            finally
            {
                EvolveStageMgr.onEvloveFinish -= onFinish;
                GameEffect.onEffectBegin -= onBoost;
            }

            // The evolved monster's id is the old numeric id plus 10, for example "101" becomes
            // "111". The evolve level becomes 2, and the player's object name ends in "_02_00".
            Assert.Equal((int.Parse(id) + 10).ToString(), PlayerDataMgr.Instance.MonsterId);
            Assert.Equal(2, PlayerDataMgr.Instance.EvolveLevel);
            Assert.EndsWith("_02_00", FightStageModule.Instance.playerStageMgr.player.name);
            // onEvloveFinish reports the id of the special that the evolve unlocked.
            Assert.Equal(special.SpecialId, finished);
            // The running specials stay: the evolve's is unlocked after those before it.
            AniformSpecialMgr specials = AniformSpecialModule.Instance.SpecialMgr;
            Assert.Equal(specials.IdToIndex(special.SpecialId) + 1, specials.GetNextLockedSpecial());
            Assert.Equal(EvloveStatus.State.DoNothing, status.GetState());
            // The button returns to the level-up state with the evolve label hidden, and the Main
            // screen is current.
            Assert.Equal(MonsterLevelUp.State.LevelUpMonster, MonsterLevelUp.GetState());
            Assert.False(button.labelEvolve.enabled);
            Assert.Equal(UIObjects.UIScreen.Main, TUIScreenMgr.Instance.GetCurrentScreen());
            // The evolve's end closes the tab; opened again, the row shows the evolved aniform.
            Assert.Null(TabRoot.Instance.SelectedItem);
            // Reopening the tab shows the new aniform's type in the row's name label.
            GameObject.Find("Tabs/ButtonHero").SendMessage("OnClick");
            Assert.Equal(PlayerDataMgr.Instance.PlayerMonster.monsterCfg.MonsterType, GameObject.Find("HeroTab/MonsterItem/monsterName").GetComponent<UILabel>().text);

            // Row 1 is the row used by the evolve from level 1; its time and value set the boost's
            // length and the DPS buff.
            EvlovePrototype row = EvloveModule.Instance.EvloveCfg.GetByItemId(1);
            Assert.Equal(GameEffect.EffectType.Evolve_AllDPSDamage, boost.GetEffectType());
            // The effect's span, EndTime minus BeginTime, must equal the row's effectTime exactly.
            Assert.Equal(row.effectTime, boost.EndTime - boost.BeginTime);
            Assert.Equal(row.effectValue, BuffVars.Evolve_AllDPSDamage);
            Assert.True(FightMgr.Instance.player.ActiveDamage > damage);
        });
    }

    [Fact]
    public void WithoutTheCreditsOrAtTheLastEvolveLevelTheButtonDoesNotEvolve()
    {
        // One credit short of the evolve.
        AtTheEvolve(1, (button, special) =>
        {
            string id = PlayerDataMgr.Instance.MonsterId;
            double credits = GameEconomic.SoftCurrency;
            // With too little money the press changes nothing: no stage starts, and the credits,
            // the id and the pending evolve state all stay the same.
            Assert.False(EvloveStatus.Instance.HasEnoughMoney());
            GameRun.Press(button);
            Assert.False(EvolveStageMgr.isEvolveing);
            Assert.Equal(credits, GameEconomic.SoftCurrency);
            Assert.Equal(id, PlayerDataMgr.Instance.MonsterId);
            Assert.Equal(EvloveStatus.State.UnlockEvlove, EvloveStatus.Instance.GetState());

            // At the last evolve level the special is unlocked for its price, as any other.
            PlayerDataMgr.Instance.EvolveMonster();
            id = PlayerDataMgr.Instance.MonsterId;
            // UpdateState recomputes the button's state after the direct evolve above; the evolve
            // state is expected to be gone, with a plain special unlock in its place.
            MonsterLevelUp.UpdateState();
            Assert.Equal(EvloveStatus.State.DoNothing, EvloveStatus.Instance.GetState());
            Assert.Equal(MonsterLevelUp.State.UnlockSpecial, MonsterLevelUp.GetState());
            Assert.False(button.labelEvolve.enabled);
            // The added credit makes the balance exactly the unlock price, so the press unlocks
            // the special, leaves 0 credits and keeps the id.
            GameEconomic.AddSoftCurrency(1);
            GameRun.Press(button);
            Assert.True(special.IsUnlocked());
            Assert.Equal(0, GameEconomic.SoftCurrency);
            Assert.Equal(id, PlayerDataMgr.Instance.MonsterId);
        });
    }

    [Fact]
    public void TheDPSBoostEndsAfterTheTimeOfItsRow()
    {
        AtTheEvolve(0, (button, special) =>
        {
            // Shortens row 1's boost to 1 before the press, so the boost this evolve starts lasts
            // one clock second.
            EvloveModule.Instance.EvloveCfg.GetByItemId(1).effectTime = 1;
            GameRun.Press(button);
            PlayTheStage();
            Assert.True(BuffVars.Evolve_AllDPSDamage > 0);
            double damage = FightMgr.Instance.player.ActiveDamage;

            // The effect's clock is the wall clock, in whole seconds.
            for (int i = 0; i < 60 && BuffVars.Evolve_AllDPSDamage != 0; ++i)
            {
                // Up to 60 rounds of a 50 ms real sleep and two frames give about 3 s of wall
                // time, which covers a one-second span counted in whole seconds.
                Thread.Sleep(50);
                GameRun.Frames(2);
            }
            // Once the buff is back to 0, the effect list must be empty and the damage must fall
            // below the boosted value read earlier.
            Assert.Equal(0, BuffVars.Evolve_AllDPSDamage);
            Assert.Equal(0, GameEffectModule.Instance.GetEffectMgr().Count);
            Assert.True(FightMgr.Instance.player.ActiveDamage < damage);
        });
    }
}
