/*
 * Checks spawned effects and played sounds by matching the lines that the effect and sound code
 * prints to the console. Each test starts a fresh game with GameRun.Start, runs an action plus a
 * number of frames inside Logged, and matches the captured text. Each test ends by expecting
 * Engine to have recorded no exception. Flags on shared singletons that a test turns on or off
 * partway through are set back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Effects and sounds have no art here: EffectMgr and PlaySound log what they spawn, remove and play.
/// </summary>
public class EffectTests
{
    /// <summary>
    /// Swaps Console.Out for a StringWriter during the action and the given frames, then returns
    /// everything written in that window; the finally puts the previous writer back even when the
    /// action or a frame throws, so later output still reaches the real console.
    /// </summary>
    static string Logged(Action action, int frames)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
            GameRun.Frames(frames);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void FightEventsPlayTheirTableEffectsOnTheirFighterAndRemoveThemAfterTheirTime()
    {
        GameRun.Start();
        PlayerDataMgr.Instance.isElementUnlocked = false;
        GameObject enemy = FightStageModule.Instance.CurrentEnemyObject;

        string log = Logged(() => FightMgr.Instance.enemy.TriggerBeHit(AttackDirection.E, false), 1);
        // The regex accepts fx_beHit or fx_beHit2 followed by any instance number after #, and the
        // line must name the enemy's GameObject.
        Assert.Matches("EffectMgr: fx_beHit2? #\\d+ on " + enemy.name, log);
        // The effect is found by the object name FX and is expected to sit at the enemy's world
        // position.
        GameObject fx = GameObject.Find("FX");
        Assert.Equal(enemy.transform.position, fx.transform.position);
        // Counting the first frame, the effect has lived 13 frames here and is expected to be gone
        // within 6 more, so these counts depend on GameRun's frame length and the effect's 0.5 s.
        GameRun.Frames(12);
        Assert.True(fx != null, "fx_beHit lasts 0.5 s");
        log = Logged(() => { }, 6);
        Assert.Matches("EffectMgr: fx_beHit2? #\\d+ removed", log);
        // Relies on a destroyed object comparing equal to null, as UnityEngine.Object does.
        Assert.True(fx == null);

        // A tap at the screen centre spawns fx_tap; the two checks after it only ask that some
        // fx_tap line and some removal appear within the next 10 frames.
        log = Logged(() => Engine.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f)), 2);
        Assert.Contains("EffectMgr: fx_tap #", log);
        log = Logged(() => { }, 10);
        Assert.Contains("fx_tap #", log);
        Assert.Contains("removed", log);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BeHitAddsTheAttackersElementEffectOnlyAfterTheUnlockAndTheSpecialEffectOnSpecials()
    {
        GameRun.Start();
        // With the element locked, a special hit must show the special effect and none of the four
        // element effects.
        PlayerDataMgr.Instance.isElementUnlocked = false;
        string log = Logged(() => FightMgr.Instance.enemy.TriggerBeHit(AttackDirection.E, true), 1);
        Assert.DoesNotMatch("fx_behit_(ice|fire|shock|poison)", log);
        Assert.Contains("EffectMgr: fx_behit_special #", log);

        PlayerDataMgr.Instance.isElementUnlocked = true;
        try
        {
            log = Logged(() => FightMgr.Instance.enemy.TriggerBeHit(AttackDirection.E, false), 1);
        }
        finally
        {
            PlayerDataMgr.Instance.isElementUnlocked = false;
        }
        // Maps the element's enum value to a name by position, so 0 expects fx_behit_ice and 1
        // expects fx_behit_fire; this array's order must match the enum's.
        string element = new[] { "ice", "fire", "shock", "poison" }[(int)GameAdapter.GetAniformInfo(true).monsterCfg.GetElement()];
        Assert.Contains("EffectMgr: fx_behit_" + element + " #", log);
        Assert.DoesNotContain("fx_behit_special", log);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALoopLastsUntilItsEndEventAndADelayedEffectCanBeCancelledBeforeItStarts()
    {
        GameRun.Start();
        // After 60 frames with the chest as opponent, its effect has started and has not been
        // removed; the enemy-dead event then removes it within 2 frames.
        string log = Logged(() => FightMgr.OnEnemyChanged(AniformType.EnemyChest), 60);
        Assert.Contains("EffectMgr: fx_chest #", log);
        Assert.DoesNotContain("removed", log);
        log = Logged(() => FightMgr.OnEnemyDead(AniformType.EnemyChest), 2);
        Assert.Matches("fx_chest #\\d+ removed", log);

        // defeated_1 starts 0.3 s after its animation begins.
        log = Logged(() => PlayEffect.PlayFX(false, "defeated_1"), 6);
        Assert.DoesNotContain("defeated_1", log);
        // The second six frames pass the 0.3 s delay, so the effect's line first appears here.
        log = Logged(() => { }, 6);
        Assert.Contains("EffectMgr: defeated_1 #", log);

        // ids is filled inside the lambda and read after Logged returns; StopFX comes 3 frames in,
        // before the delay ends, and both windows' text is joined so the check covers all 18
        // frames.
        List<long> ids = null;
        log = Logged(() => ids = PlayEffect.PlayFX(false, "defeated_1"), 3);
        log += Logged(() => PlayEffect.StopFX(ids), 15);
        Assert.DoesNotContain("defeated_1 #" + ids[0], log);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FXEditorModePlaysOnTheEditorsFighterAndAnAniformWithNoRowPlaysNothing()
    {
        GameRun.Start();
        FXEditorModule editor = FXEditorModule.Instance;
        // Naming the editor's model EditorModel lets the log's " on EditorModel" show that the
        // effect went to the editor's fighter.
        editor.playerStage.aniformObj = new GameObject("EditorModel");
        editor.Player = PlayerDataMgr.Instance.PlayerMonster;
        GameAdapter.isFXEditorMode = true;
        try
        {
            string log = Logged(() => PlayEffect.PlayFX(true, "fx_sp_buff1"), 1);
            Assert.Contains("EffectMgr: fx_sp_buff1 #", log);
            Assert.Contains(" on EditorModel", log);

            // A made-up entry whose aniform is expected to have no effect row, so PlayFX returns
            // an empty list of ids.
            AniformEntry entry = new AniformEntry { monsterId = "990", monsterIndex = 99, monsterName = "Nobody", weapon = "Claw", material = "Invalid" };
            editor.Player = new AniformInfo(new AniformCfg.AniformPrototype(entry), AniformType.Player);
            Assert.Empty(PlayEffect.PlayFX(true, "fx_sp_buff1"));
        }
        finally
        {
            GameAdapter.isFXEditorMode = false;
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NamedSoundsPlayTheirTableClipsOnlyWhenSoundEffectsAreOn()
    {
        GameRun.Start();
        // The boss alarm plays in the first frame and the roar does not; the roar is expected
        // within the next 16 frames.
        string log = Logged(() => { PlaySound.PlaySFX_ButtonClick(); PlaySound.PlaySFX_EnterBossFight(); }, 1);
        Assert.Contains("PlaySound: sfx_button_click", log);
        Assert.Contains("PlaySound: sfx_boss_alarm", log);
        Assert.DoesNotContain("sfx_boss_roar", log);
        Assert.Contains("PlaySound: sfx_boss_roar", Logged(() => { }, 16));

        // A Random row plays one of its clips.
        log = Logged(PlaySound.PlaySFX_CreditDrop, 1);
        // Exactly one match, of either clip, shows that a Random row picks one clip per call.
        Assert.Single(Regex.Matches(log, "PlaySound: sfx_credit_drop_[12]"));

        // With sound effects off, the same calls over 16 frames must print no PlaySound line; the
        // flag is set back in finally.
        SoundEffectsSettingState.soundEffectsOn = false;
        try
        {
            log = Logged(() => { PlaySound.PlaySFX_ButtonClick(); PlaySound.PlaySFX_EnterBossFight(); }, 16);
        }
        finally
        {
            SoundEffectsSettingState.soundEffectsOn = true;
        }
        Assert.DoesNotContain("PlaySound", log);
        Assert.Empty(Engine.Exceptions);
    }
}
