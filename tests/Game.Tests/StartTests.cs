using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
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
        double expected = Math.Ceiling(ChaosModule.enemyHpCfg.GetAniformHpMuti(stage, enemy.aniformType) * Formular.CalculateBaseHp(stage));
        Assert.True(expected > 0);
        Assert.Equal(expected, enemy.TotalHP);
        Assert.Equal(enemy.TotalHP, enemy.CurrentHP);
    }

    class RecordingModule : GameModule
    {
        public static List<string> loads = new List<string>();
        public static bool sawChaosTables;

        void Awake()
        {
            ModuleMgr.Instance.Register(this);
        }

        public override void OnLoad()
        {
            loads.Add(name);
            sawChaosTables = ChaosModule.commonParamCfg != null;
        }

        public override void OnRelease()
        {
            loads.Add("-" + name);
        }
    }

    [Fact]
    public void ModuleMgrLoadsChaosModuleFirstThenInRegistrationOrder()
    {
        GameRun.NewEngine();
        RecordingModule.loads.Clear();
        ChaosModule.commonParamCfg = null;

        GameObject root = new GameObject("Modules");
        root.AddComponent<ModuleMgr>();
        new GameObject("first").AddComponent<RecordingModule>();
        root.AddComponent<ChaosModule>();
        new GameObject("second").AddComponent<RecordingModule>();

        ModuleMgr.Instance.LoadModules();
        Assert.True(RecordingModule.sawChaosTables);
        Assert.Equal(new[] { "first", "second" }, RecordingModule.loads);

        ModuleMgr.Instance.ReleaseModules();
        Assert.Equal(new[] { "first", "second", "-second", "-first" }, RecordingModule.loads);
    }

    class CoroutineHost : MonoBehaviour
    {
        public bool done;

        public IEnumerator Run(IEnumerator routine)
        {
            yield return StartCoroutine(routine);
            done = true;
        }
    }

    [Fact]
    public void ResourceMgrAnswersFromALoadedBundleElseFromResources()
    {
        string data = GameRun.NewFolder();
        Directory.CreateDirectory(Path.Combine(data, "Resources", "chaos"));
        File.WriteAllText(Path.Combine(data, "Resources", "chaos", "a.txt"), "from resources a");
        File.WriteAllText(Path.Combine(data, "Resources", "chaos", "b.txt"), "from resources b");
        GameRun.NewEngine(data);
        File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "chaos.ab"), GameRun.Bundle("a.txt", "from bundle a"));

        Assert.Equal("from resources a", ((TextAsset)ResourceMgr.Load("chaos", "a", typeof(TextAsset))).text);

        ResourceUpdater.Create();
        CoroutineHost host = new GameObject("host").AddComponent<CoroutineHost>();
        host.StartCoroutine(host.Run(ResourceMgr.LoadAssetBundle("chaos", "test")));
        // The engine stand-in reads the file on a background task.
        GameRun.Until(() => host.done);
        Assert.True(host.done);
        Assert.Empty(Engine.Exceptions);

        Assert.Equal("from bundle a", ((TextAsset)ResourceMgr.Load("chaos", "a", typeof(TextAsset))).text);
        Assert.Equal("from resources b", ((TextAsset)ResourceMgr.Load("chaos", "b", typeof(TextAsset))).text);
        Assert.Null(ResourceMgr.Load("chaos", "c", typeof(TextAsset)));

        ResourceMgr.UnloadAssetBundle("chaos", "test");
        Assert.Equal("from resources a", ((TextAsset)ResourceMgr.Load("chaos", "a", typeof(TextAsset))).text);
    }

    [Fact]
    public void ATableWithABadRowFailsAndAMissingTableIsNotLoaded()
    {
        string data = GameRun.NewFolder();
        string chaos = Path.Combine(data, "Resources", "chaos");
        Directory.CreateDirectory(chaos);
        string header = File.ReadAllLines(Path.Combine(GameRun.DataPath, "Resources", "chaos", "stage_cfg.csv"))[0];
        File.WriteAllText(Path.Combine(chaos, "stage_cfg.csv"), header + "\nnot-a-number" + new string(',', header.Split(',').Length - 1) + "\n");
        File.WriteAllText(Path.Combine(chaos, "common_params.csv"), "key,val,note\nAllStageCount,10,\nAllStageCount,20,\n");
        GameRun.NewEngine(data);

        Assert.ThrowsAny<FileHelpers.FileHelpersException>(() => new StageCfg().Load("chaos", "stage_cfg"));
        // CommonParamCfg: a repeated key stops the load.
        Assert.Throws<ArgumentException>(() => new CommonParamCfg().Load("chaos", "common_params"));
        Assert.False(new EnemyHpCfg().Load("chaos", "enemy_hp_cfg"));
    }
}
