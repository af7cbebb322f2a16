/*
 * Checks that a start loads the config tables and begins a common fight against an enemy whose HP
 * comes from the stage formula, and that loading a table fails on a malformed CSV row, a repeated
 * key or a missing file.
 */
using System;
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsWithItsTablesAndAFirstOpponent()
    {
        GameRun.Start();

        Assert.NotNull(ChaosModule.commonParamCfg);
        Assert.NotNull(ChaosModule.monstersCfg.GetMonsterCfg(PlayerDataMgr.Instance.MonsterId));

        FightMgr fight = FightMgr.Instance;
        Assert.Equal(FightMgr.State.CommonFight, fight.GetState());
        FightRuntime enemy = fight.enemy;
        Assert.NotNull(enemy);
        int stage = PlayerDataMgr.Instance.currentStage;
        // Expected HP is the ceiling of the enemy type's HP multiplier for this stage times the
        // stage's base HP.
        double expected = Math.Ceiling(ChaosModule.enemyHpCfg.GetAniformHpMuti(stage, enemy.aniformType) * Formular.CalculateBaseHp(stage));
        // Guards against an HP of zero, which would let the equality checks pass without meaning
        // anything.
        Assert.True(expected > 0);
        Assert.Equal(expected, enemy.TotalHP);
        Assert.Equal(enemy.TotalHP, enemy.CurrentHP);
    }

    [Fact]
    public void ATableWithABadRowFailsAndAMissingTableIsNotLoaded()
    {
        string data = GameRun.NewFolder();
        string chaos = Path.Combine(data, "Resources", "chaos");
        Directory.CreateDirectory(chaos);
        // The real header is copied so that only the data row is malformed.
        string header = File.ReadAllLines(Path.Combine(GameRun.DataPath, "Resources", "chaos", "stage_cfg.csv"))[0];
        // A header with N columns gets N − 1 commas after the bad first field, so the row has the
        // right width.
        File.WriteAllText(Path.Combine(chaos, "stage_cfg.csv"), header + "\nnot-a-number" + new string(',', header.Split(',').Length - 1) + "\n");
        File.WriteAllText(Path.Combine(chaos, "common_params.csv"), "key,val,note\nAllStageCount,10,\nAllStageCount,20,\n");
        GameRun.NewEngine(data);

        // ThrowsAny also accepts subclasses of FileHelpersException.
        Assert.ThrowsAny<FileHelpers.FileHelpersException>(() => new StageCfg().Load("chaos", "stage_cfg"));
        // CommonParamCfg: a repeated key stops the load.
        Assert.Throws<ArgumentException>(() => new CommonParamCfg().Load("chaos", "common_params"));
        // No enemy_hp_cfg file is written, so Load returns false.
        Assert.False(new EnemyHpCfg().Load("chaos", "enemy_hp_cfg"));
    }
}
