/*
 * Checks what the save keeps. Each fact starts a game on a folder, changes state, quits and starts
 * again on the same folder, and sometimes deletes or damages the main and backup files in between.
 * MainFile and BakFile build those two file paths inside the folder. The facts cover what a
 * restart restores, a save without its aniform, which events write the file, falling back to the
 * backup or to a new game, and writing a downloaded save only when its CRC matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// The facts read, delete and overwrite these two files directly inside the persist folder.
    /// </summary>
    static string MainFile(string persist) { return Path.Combine(persist, "cyrerio_tc.dat"); }
    static string BakFile(string persist) { return Path.Combine(persist, "cyrerio_tc_bak.dat"); }

    /// <summary>
    /// State is changed in the first run and recorded before the quit. Derived totals such as
    /// TotalDPS, the tap bonus, the stat and the mission value must come out equal after the
    /// restart.
    /// </summary>
    [Fact]
    public void ARestartFindsTheSavedWalletStageAniformHeroesSkillsAndGoods()
    {
        string persist = GameRun.Returning();
        GameRun.Start(persist);

        PlayerDataMgr player = PlayerDataMgr.Instance;
        GameEconomic.AddSoftCurrency(5000);
        GameEconomic.AddHardCurrency(20);
        GameEconomic.AddDNA(50);
        player.currentStage = 4;
        // Evolving changes MonsterId, so the id is read after this call.
        player.EvolveMonster();
        HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
        Hero hero = heroMgr.GetByIndex(0);
        Assert.True(hero.LevelUpOrUnlockSkill());
        // Two successful calls; after the restart, hero 0 is expected at level 2.
        Assert.True(hero.LevelUpOrUnlockSkill());
        SkillTree tree = SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(Skill.Category.Progression);
        Assert.True(tree.LevelUp(tree.GetByIndex(0)));
        // The wallet check after the restart expects 20 crystals, so the goods at index 3 cost
        // exactly these 100.
        GameEconomic.AddHardCurrency(100);
        Goods removeAds = ShopModule.Instance.Shop.GetByIndex(3);
        Assert.True(removeAds.Buy());
        Assert.True(removeAds.IsSoldOut());
        // Buying these goods turns the banner off at once; after the restart the interstitial must
        // be off as well.
        Assert.False(ADModule.Instance.BannerADMgr.enable);
        string monsterId = player.MonsterId;
        double credits = GameEconomic.SoftCurrency;
        double chips = GameEconomic.DNA;
        double dps = heroMgr.TotalDPS;
        double tapBonus = BuffVars.SkillTree_AddTapDamage;
        double nodesLeveled = StatsModule.Instance.StatsMgr.GetById(21).GetCurValue();
        double creditsMission = MissionModule.Instance.MissionMgr.GetById(4).GetCurValue();
        // Each value must be above zero, so the comparison after the restart cannot pass as zero
        // equals zero.
        Assert.True(dps > 0 && tapBonus > 0 && nodesLeveled > 0 && creditsMission > 0);
        Engine.Quit();

        GameRun.Start(persist);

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
    public void ASaveWithoutItsAniformStartsWithOneOfItsGroup()
    {
        string persist = GameRun.Returning();
        GameRun.Start(persist);
        // Save returns a dictionary. Removing "monsterId" and loading it back leaves the player
        // without an id, and the quit then writes that to the file.
        Dictionary<string, object> saved = PlayerDataMgr.Instance.Save();
        saved.Remove("monsterId");
        PlayerDataMgr.Instance.Load(saved);
        Engine.Quit();

        GameRun.Start(persist);
        PlayerDataMgr player = PlayerDataMgr.Instance;
        // The restart picks an id from playerMonsterSelectCfg in the player's own playerGroup.
        Assert.Contains(ChaosModule.playerMonsterSelectCfg.Cfgs, row => row.playerGroup == player.playerGroup && row.monsterId == player.MonsterId);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheIntervalPauseAndQuitSaveButNotAfterClearData()
    {
        string persist = GameRun.Returning();
        GameRun.Start(persist);
        File.Delete(MainFile(persist));
        // Both files are removed, so each trigger below has to write a new file.
        File.Delete(BakFile(persist));

        // Engine.Frame moves the clock on by one AutoSaveInterval; one more frame lets the
        // autosave run.
        Engine.Frame(ChaosModule.commonParamCfg.GetFloat("AutoSaveInterval"));
        GameRun.Frames(1);
        Assert.True(File.Exists(MainFile(persist)));
        // The autosave leaves the backup byte-for-byte equal to the main file.
        Assert.Equal(File.ReadAllBytes(MainFile(persist)), File.ReadAllBytes(BakFile(persist)));

        File.Delete(MainFile(persist));
        // Pausing alone writes the main file, with no quit.
        Engine.Pause(true);
        Assert.True(File.Exists(MainFile(persist)));

        File.Delete(MainFile(persist));
        Engine.Quit();
        Assert.True(File.Exists(MainFile(persist)));

        GameRun.Start(persist);
        try
        {
            GameRun.Press("ButtonOpenGMTools");
            GameRun.Press("ButtonClearData");
            // Clearing data removes both files, and the quit that follows does not write them
            // back.
            Assert.False(File.Exists(MainFile(persist)) || File.Exists(BakFile(persist)));
            Engine.Quit();
            Assert.False(File.Exists(MainFile(persist)));
        }
        finally
        {
            // isDebugClearData is static and outlives this run. Resetting it in finally keeps it
            // from reaching later facts, even when an assert fails.
            UIGMTools.isDebugClearData = false;
        }
    }

    [Fact]
    public void ADamagedSaveLoadsTheBackupAndTwoStartANewGame()
    {
        string persist = GameRun.NewFolder();
        GameRun.Start(persist);
        PlayerDataMgr.Instance.currentStage = 3;
        Engine.Quit();

        byte[] bytes = File.ReadAllBytes(MainFile(persist));
        // Flipping every bit of the last byte damages the main file; the start then loads the
        // backup and finds stage 3.
        bytes[bytes.Length - 1] ^= 0xFF;
        File.WriteAllBytes(MainFile(persist), bytes);
        GameRun.Start(persist);
        Assert.Equal(3, PlayerDataMgr.Instance.currentStage);

        File.WriteAllBytes(MainFile(persist), bytes);
        File.WriteAllBytes(BakFile(persist), new byte[] { 1, 2 });
        // With the main file damaged and a two-byte backup, the start falls back to a new game.
        GameRun.Start(persist);
        // The first run's path: an aniform of group 0 at level 1 on stage 1.
        Assert.Equal(1, PlayerDataMgr.Instance.currentStage);
        Assert.Equal(1, PlayerDataMgr.Instance.monsterLevel);
        Assert.Contains(ChaosModule.playerMonsterSelectCfg.Cfgs, row => row.playerGroup == 0 && row.monsterId == PlayerDataMgr.Instance.MonsterId);
    }

    [Fact]
    public void ADownloadedSaveIsWrittenOnlyWithItsCrcAndLoadsAtTheNextStart()
    {
        string persist = GameRun.Returning();
        GameRun.Start(persist);
        PlayerDataMgr.Instance.currentStage = 5;
        // EncDatas is the encrypted save used as the download here. Its CRC is taken over those
        // bytes, and its first four decrypted bytes hold dataFormat.
        byte[] download = LoadSaveModule.LSMgr.EncDatas;
        uint crc = CRC32.Crc32.GetCRC32(download);
        Assert.Equal(LoadSaveModule.Instance.dataFormat, BitConverter.ToInt32(EncDec.Decrypt(download, PlayerDataMgr.Instance.EncKey), 0));

        PlayerDataMgr.Instance.currentStage = 2;
        LoadSaveModule.Instance.Save();
        byte[] saved = File.ReadAllBytes(MainFile(persist));
        // Stage 2 is saved locally first. A CRC off by one must leave the file byte-for-byte as it
        // was.
        LoadSaveModule.LSMgr.UpdateSavedData(crc + 1, download);
        Assert.Equal(saved, File.ReadAllBytes(MainFile(persist)));

        // With the matching CRC the download is written, and it holds stage 5.
        LoadSaveModule.LSMgr.UpdateSavedData(crc, download);
        // The game exits after the download: the quit save must not overwrite it.
        Engine.Quit();
        GameRun.Start(persist);
        Assert.Equal(5, PlayerDataMgr.Instance.currentStage);
    }
}
