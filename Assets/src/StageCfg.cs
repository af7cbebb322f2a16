/*
 * Parses stage rows from CSV and answers queries about them: arena info and display names, the set
 * of opponent ids over a stage range, and a random opponent list for one stage. Stage numbers wrap
 * into the range 1 to AllStageCount. A stage that is a multiple of 5 gets a champion boss, named
 * from a rotating list.
 */
using System;
using System.Collections.Generic;
using FileHelpers;
using UnityEngine;
using System.Collections;

[IgnoreFirst]
[DelimitedRecord(",")]
[IgnoreEmptyLines()]
public class StagePrototype
{
    public int stage;
    public int evolveLevel;
    public string arenaName;
    public string arenaIcon;
    public string arenaNameKey;
    public string bossAniformId;
    public string OpponentAniformId1;
    public string OpponentAniformId2;
    public string OpponentAniformId3;
    public string OpponentAniformId4;
    public string OpponentAniformId5;
    public string OpponentAniformId6;
    public string bgMusic;
}



public class ArenaPrototype
{
    public string icon;
    public string arenaName;
    public string arenaNameKey;

    public ArenaPrototype(string _icon, string _name, string _nameKey)
    {
        icon = _icon;
        arenaName = _name;
        arenaNameKey = _nameKey;
    }

    public string ArenaName
    {
        get
        {
            return Localization.Get( arenaNameKey );
        }
    }
}

public class StageCfg : IAsset
{
    StagePrototype[] m_cfgs;

    public bool Load(string bundleName, string assetName)
    {
        TextAsset text = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;

        if (text == null)
        {
            return false;
        }

        FileHelperEngine engine = new FileHelperEngine(typeof(StagePrototype));
        m_cfgs = engine.ReadString(text.text) as StagePrototype[];

        return true;
    }

    public StagePrototype GetStagePrototype( int stage, int evolveLevel = 1)
    {
        int allStageCount = ChaosModule.commonParamCfg.GetInt("AllStageCount");
        // Wraps stage numbers, e.g. with 50 stages, 53 becomes 3 and 50 stays 50 instead of
        // becoming 0.
        int realStage = stage % allStageCount;
        if( realStage == 0)
        {
            realStage = allStageCount;
        }

        foreach (var proto in m_cfgs)
        {
            if (proto.stage == realStage && proto.evolveLevel == evolveLevel)
            {
                return proto;
            }
        }
        // Returns null when no row matches both the wrapped stage and the evolve level.
        return null;
    }

    public ArenaPrototype GetArenaByStage(int stage)
    {
        // Uses evolve level 1, so arena data comes from the level-1 rows whatever the player's
        // level.
        var proto = GetStagePrototype(stage);
        return new ArenaPrototype(proto.arenaIcon, proto.arenaName, proto.arenaNameKey);
    }

    public ArenaPrototype GetNextArena(int stage)
    {
        var nextStage = stage + 5;
        return GetArenaByStage(nextStage);
    }

    public string GetArenaNameByStage(int stage)
    {
        var arenaStagePeriod = ChaosModule.commonParamCfg.GetInt("ArenaStageCount");
        // Adds a round suffix after the first round, e.g. with 50 stages per arena, stage 120
        // gives round 3 and "Name 3", while stage 30 gives the bare name.
        var round = stage / arenaStagePeriod;
        round++;
        var arenaName = GetArenaByStage(stage).ArenaName;
        if (arenaName != null)
        {
            arenaName = arenaName.TrimEnd();
        }
        if (round <= 1)
        {
            return arenaName;
        }

        return arenaName + " " + round;
    }

    public HashSet<string> GetOpponentIds(int startStage,int endStage,int evolveLevel)
    {
        // Trims the end down to a multiple of 5, e.g. a range of 3 to 7 becomes 3 to 5.
        while ((endStage) % 5 != 0)
        {
            endStage -= 1;
        }

        HashSet<String> opponentIds = new HashSet<string>();
        for (int stage = startStage; stage <= endStage; stage++)
        {
            StagePrototype st = GetStagePrototype(stage, evolveLevel);
            opponentIds.Add(st.OpponentAniformId1);
            opponentIds.Add(st.OpponentAniformId2);
            opponentIds.Add(st.OpponentAniformId3);
            opponentIds.Add(st.OpponentAniformId4);
            opponentIds.Add(st.OpponentAniformId5);
            opponentIds.Add(st.OpponentAniformId6);
            opponentIds.Add(st.bossAniformId);
        }
        // The set removes duplicate ids; more than 10 distinct ids only logs an error and the set
        // is still returned.
        if (opponentIds.Count > 10)
        {
            CLog.LogError("stage opponent load is larger then 10" + startStage + "->" + endStage);
        }

        return opponentIds;
    }

    List<string> GetMatchedOpponents( StagePrototype proto)
    {
        return new List<string>() {
            proto.OpponentAniformId1,proto.OpponentAniformId2,proto.OpponentAniformId3,
            proto.OpponentAniformId4,proto.OpponentAniformId5,proto.OpponentAniformId6
        };
    }

    string RandomOpponent(List<string> opponents)
    {
        int arrayLength = opponents.Count;
        int index = RandomUtil.GetRandomInt(0, arrayLength);
        return opponents[index];
    }

    public List<AniformInfo> RandomOpponents(int stage, int evolveLevel)
    {
        List<AniformInfo> opponents = new List<AniformInfo>();
        Queue<string> opponentQueue = new Queue<string>();
        // The queue holds the last two picks, which the reroll below avoids.
        int queueLength = 2;
        var aniNumEachStage = PlayerDataMgr.Instance.StageMonsterCount;
        StagePrototype stageCfg = GetStagePrototype(stage, evolveLevel);
        List<string> matchedOpponents = GetMatchedOpponents(stageCfg);
        // The first opponent is drawn once before the loop, and later slots start from the
        // previous pick, which is already in the queue.
        string opponent = RandomOpponent(matchedOpponents);
        for (var i = 0; i < aniNumEachStage - 1; i++)
        {
            bool chestAppeared = false;
            if (stage >= ChaosModule.commonParamCfg.GetInt("HVTStartStage"))
            {
                var chestAppear = RandomUtil.GetRandomResult(PlayerDataMgr.Instance.ChestAppearChance);
                if( chestAppear )
                {
                    // The high-value target takes this slot as a chest-type entry instead of a
                    // regular opponent.
                    opponent = ChaosModule.highValueTargetCfg.GetMatchedAniformId(evolveLevel);
                    chestAppeared = true;
                    opponents.Add(new AniformInfo(ChaosModule.monstersCfg.GetMonsterCfg(opponent), AniformType.EnemyChest, Localization.Get("HVT_Name")));
                }
            }

            if(!chestAppeared)
            {
                // If every listed opponent is in the queue, a repeat is allowed.
                while (opponentQueue.Contains(opponent) && matchedOpponents.Exists(o => !opponentQueue.Contains(o)))
                {
                    opponent = RandomOpponent(matchedOpponents);
                }

                opponents.Add(new AniformInfo(ChaosModule.monstersCfg.GetMonsterCfg(opponent), AniformType.EnemyCommon, RandomAniformName()));
            }
            
            // Chest ids also enter the queue, so they push older regular picks out of it.
            opponentQueue.Enqueue(opponent);
            if (opponentQueue.Count > queueLength)
            {
                opponentQueue.Dequeue();
            }
        }

        // The boss is appended last, which is the position FightStageModule uses for FightBoss.
        opponents.Add(GetBossInfo(stageCfg));

        return opponents;
    }

    string RandomAniformName()
    {
        var givenNameCount = ChaosModule.commonParamCfg.GetInt("GivenNameCount");
        var familyNameCount = ChaosModule.commonParamCfg.GetInt("FamilyNameCount");
        int givenIndex = RandomUtil.GetRandomInt(0, givenNameCount);
        int familyIndex = RandomUtil.GetRandomInt(0, familyNameCount);
        var givenName = Localization.Get("Given_Name_" + givenIndex);
        var familyName = Localization.Get("Family_Name_" + familyIndex);
        var fmt = Localization.Get("NameFormat");

        // The format receives the family name as argument 0 and the given name as argument 1.
        var aniformName = string.Format(fmt, familyName, givenName);
        return aniformName;
    }

    string GetBossNameByStage(int stageIndex)
    {
        var bossNameCount = ChaosModule.commonParamCfg.GetInt("ChampionNameCount");
        // Rotates champion names every five stages and wraps into the range 1 to the name count,
        // e.g. with 4 names, stage 20 gives 4 and stage 25 gives 1.
        var evolveLevel = stageIndex / 5;
        var realLevel = evolveLevel % bossNameCount;
        if (realLevel == 0)
        {
            realLevel = bossNameCount;
        }
       
        return Localization.Get("Champion_Name" + realLevel);
    }

    AniformInfo GetBossInfo(StagePrototype stageProto)
    {
        var stage = stageProto.stage;
        // Uses the prototype's own stage number, which is already wrapped, to decide champion
        // status.
        bool isChampion = stage % 5 == 0;
        string bossId = stageProto.bossAniformId;
        return new AniformInfo(ChaosModule.monstersCfg.GetMonsterCfg(bossId), isChampion ? AniformType.EnemyChampion : AniformType.EnemyBoss,
            isChampion ? GetBossNameByStage(stage) : RandomAniformName());
    }
}
