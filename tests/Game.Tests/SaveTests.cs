using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests : IDisposable
{
    /// <summary>
    /// The game's static state (the player, the wallet, the bonuses) as a new process has it.
    /// </summary>
    static void NewProcess()
    {
        Engine.Reset();
        typeof(PlayerDataMgr).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameEconomic.ClearAll();
        BuffVars.Reset();
    }

    public void Dispose()
    {
        NewProcess();
    }

    /// <summary>
    /// A restart as the host does it, on one persistent-data folder.
    /// </summary>
    static void StartIn(string persist)
    {
        NewProcess();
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

    static string MainFile(string persist) { return Path.Combine(persist, "cyrerio_tc.dat"); }
    static string BakFile(string persist) { return Path.Combine(persist, "cyrerio_tc_bak.dat"); }

    [Fact]
    public void ARestartFindsTheSavedWalletStageAniformHeroesSkillsAndGoods()
    {
        string persist = GameRun.NewFolder();
        StartIn(persist);

        PlayerDataMgr player = PlayerDataMgr.Instance;
        GameEconomic.AddSoftCurrency(5000);
        GameEconomic.AddHardCurrency(20);
        GameEconomic.AddDNA(50);
        player.currentStage = 4;
        player.EvolveMonster();
        HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
        Hero hero = heroMgr.GetByIndex(0);
        Assert.True(hero.LevelUpOrUnlockSkill());
        Assert.True(hero.LevelUpOrUnlockSkill());
        SkillTree tree = SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(Skill.Category.Progression);
        Assert.True(tree.LevelUp(tree.GetByIndex(0)));
        GameEconomic.AddHardCurrency(100);
        Goods removeAds = ShopModule.Instance.Shop.GetByIndex(3);
        Assert.True(removeAds.Buy());
        Assert.True(removeAds.IsSoldOut());
        Assert.False(ADModule.Instance.BannerADMgr.enable);
        string monsterId = player.MonsterId;
        double credits = GameEconomic.SoftCurrency;
        double chips = GameEconomic.DNA;
        double dps = heroMgr.TotalDPS;
        double tapBonus = BuffVars.SkillTree_AddTapDamage;
        double nodesLeveled = StatsModule.Instance.StatsMgr.GetById(21).GetCurValue();
        double creditsMission = MissionModule.Instance.MissionMgr.GetById(4).GetCurValue();
        Assert.True(dps > 0 && tapBonus > 0 && nodesLeveled > 0 && creditsMission > 0);
        Engine.Quit();

        StartIn(persist);

        player = PlayerDataMgr.Instance;
        Assert.Equal(monsterId, player.MonsterId);
        Assert.Equal(4, player.currentStage);
        Assert.Equal(credits, GameEconomic.SoftCurrency);
        Assert.Equal(20, GameEconomic.HardCurrency);
        Assert.Equal(chips, GameEconomic.DNA);
        heroMgr = HeroModule.Instance.HeroMgr;
        Assert.Equal(2, heroMgr.GetByIndex(0).Level);
        Assert.Equal(dps, heroMgr.TotalDPS);
        tree = SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(Skill.Category.Progression);
        Assert.Equal(1, tree.GetByIndex(0).Level);
        Assert.Equal(tapBonus, BuffVars.SkillTree_AddTapDamage);
        Assert.Equal(nodesLeveled, StatsModule.Instance.StatsMgr.GetById(21).GetCurValue());
        Assert.Equal(creditsMission, MissionModule.Instance.MissionMgr.GetById(4).GetCurValue());
        Assert.True(ShopModule.Instance.Shop.GetByIndex(3).IsSoldOut());
        Assert.False(ADModule.Instance.BannerADMgr.enable);
        Assert.False(ADModule.Instance.InterstitialADMgr.enable);
    }

    [Fact]
    public void TheIntervalPauseAndQuitSaveButNotAfterClearData()
    {
        string persist = GameRun.NewFolder();
        StartIn(persist);
        Assert.False(File.Exists(MainFile(persist)));

        Engine.Frame(ChaosModule.commonParamCfg.GetFloat("AutoSaveInterval"));
        GameRun.Frames(1);
        Assert.True(File.Exists(MainFile(persist)));
        Assert.Equal(File.ReadAllBytes(MainFile(persist)), File.ReadAllBytes(BakFile(persist)));

        File.Delete(MainFile(persist));
        Engine.Pause(true);
        Assert.True(File.Exists(MainFile(persist)));

        File.Delete(MainFile(persist));
        Engine.Quit();
        Assert.True(File.Exists(MainFile(persist)));

        StartIn(persist);
        try
        {
            new GameObject("GM").AddComponent<UIGMTools>().ClearData();
            Assert.False(File.Exists(MainFile(persist)) || File.Exists(BakFile(persist)));
            Engine.Quit();
            Assert.False(File.Exists(MainFile(persist)));
        }
        finally
        {
            UIGMTools.isDebugClearData = false;
        }
    }

    [Fact]
    public void ADamagedSaveLoadsTheBackupAndTwoStartANewGame()
    {
        string persist = GameRun.NewFolder();
        StartIn(persist);
        PlayerDataMgr.Instance.currentStage = 3;
        Engine.Quit();

        byte[] bytes = File.ReadAllBytes(MainFile(persist));
        bytes[bytes.Length - 1] ^= 0xFF;
        File.WriteAllBytes(MainFile(persist), bytes);
        StartIn(persist);
        Assert.Equal(3, PlayerDataMgr.Instance.currentStage);

        File.WriteAllBytes(MainFile(persist), bytes);
        File.WriteAllBytes(BakFile(persist), new byte[] { 1, 2 });
        StartIn(persist);
        // The first run's path: an aniform of group 0 at level 1 on stage 1.
        Assert.Equal(1, PlayerDataMgr.Instance.currentStage);
        Assert.Equal(1, PlayerDataMgr.Instance.monsterLevel);
        Assert.Contains(ChaosModule.playerMonsterSelectCfg.Cfgs, row => row.playerGroup == 0 && row.monsterId == PlayerDataMgr.Instance.MonsterId);
    }

    [Fact]
    public void ADownloadedSaveIsWrittenOnlyWithItsCrcAndLoadsAtTheNextStart()
    {
        string persist = GameRun.NewFolder();
        StartIn(persist);
        PlayerDataMgr.Instance.currentStage = 5;
        LoadSaveModule.Instance.Save();
        byte[] download = LoadSaveModule.LSMgr.EncDatas;
        uint crc = CRC32.Crc32.GetCRC32(download);
        Assert.Equal(LoadSaveModule.Instance.dataFormat, BitConverter.ToInt32(EncDec.Decrypt(download, PlayerDataMgr.Instance.EncKey), 0));

        PlayerDataMgr.Instance.currentStage = 2;
        LoadSaveModule.Instance.Save();
        byte[] saved = File.ReadAllBytes(MainFile(persist));
        LoadSaveModule.LSMgr.UpdateSavedData(crc + 1, download);
        Assert.Equal(saved, File.ReadAllBytes(MainFile(persist)));

        LoadSaveModule.LSMgr.UpdateSavedData(crc, download);
        // The game exits after the download: the quit save must not overwrite it.
        Engine.Quit();
        StartIn(persist);
        Assert.Equal(5, PlayerDataMgr.Instance.currentStage);
    }
}
