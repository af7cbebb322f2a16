/*
 * Holds one player's progress as a lazily created singleton: the current monster, its level,
 * stage, lottery and prestige history, chip totals and small UI flags. Load fills every field from
 * a string-keyed dictionary and Save writes the same keys back, so the two must be changed
 * together. Static events report changes to level, evolution, lottery, prestige, and earned or
 * stored chips. Config lookups go through ChaosModule and skill-tree bonuses through BuffVars. A
 * per-monster map records the highest stage reached and is saved as one compact string.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerDataMgr
{
    private static bool m_userDataLoaded = false;
    /// <summary>
    /// Becomes true only at the end of Load, after every field has been read.
    /// </summary>
    public static bool userDataLoaded
    {
        get
        {
            return m_userDataLoaded;
        }
    }

    /// <summary>
    /// Invoked once per Load call, after userDataLoaded is set, so handlers can read any field.
    /// </summary>
    public static System.Action onUserDataLoaded = null;

    private PlayerDataMgr()
    {
    }

    private static PlayerDataMgr s_instance;

    /// <summary>
    /// Created on first access; the private constructor stops other code from making a second
    /// instance.
    /// </summary>
    public static PlayerDataMgr Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new PlayerDataMgr();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Null until Load or a selection sets it; PlayerMonster treats null and empty alike.
    /// </summary>
    private string m_monsterId = null;

    public int playerGroup;

    public int currentStageMonsterIndex;	//关卡中第几个怪物

    public bool isElementUnlocked = false;
    private int m_shareFaceBookTime = 0;//分享次数

    /// <summary>
    /// Bit flags, one per tab id, tested and set by CheckScreenMainTabTags and
    /// SetScreenMainTabTags.
    /// </summary>
    private int m_screenMainTabTag = 0;

    public int lotteryCount;
    public bool isLottering;
    public bool isShowRateApp;
    public int firstPlayStage;
    /// <summary>
    /// Load writes this field directly, so loading never calls SetAniformStage.
    /// </summary>
    private int m_currentStage = 1;

    private double m_championDropChips;
    private double m_droneDropChips;
    public double totalEarnedChips;

    /// <summary>
    /// Cached view of the current monster, rebuilt whenever the id changes through evolve or
    /// prestige.
    /// </summary>
    private AniformInfo m_monsterInfo = null;

    private int m_stageCharacterCount;
    private string m_userId = null;

    /// <summary>
    /// Public field: assigning it directly skips the onAniformLevelChanged event that the
    /// monsterLevel setter raises.
    /// </summary>
    public int m_monsterLevel = 1;

    public int activeFriendCount = 0;

    private string m_aniformStage = string.Empty;

    public static event System.Action onEvlove;
    public static event System.Action onAniformLevelChanged;
    public static event System.Action onLottery;
    public static event System.Action<int> onAddPrestigeMonserID;
    public static event System.Action onTotalEarnedChipsChanged;
    public static event System.Action onStoreChipsChanged;

    //已晋升怪物ID列表
    private List<string> mprestigeAniformIds = new List<string>();

    /// <summary>
    /// 增加总赚取金币
    /// </summary>
    /// <param name="dtChips"></param>
    public void ChangeTotalEarnedChips(int dtChips)
    {
        // The int delta is widened into the double total before listeners are told.
        this.totalEarnedChips += dtChips;
        if (onTotalEarnedChipsChanged != null)
        {
            onTotalEarnedChipsChanged();
        }
    }

    public int monsterLevel
    {
        get
        {
            return m_monsterLevel;
        }
        set
        {
            // Setting the same level again is ignored, so listeners fire only on a real change.
            if (m_monsterLevel == value) return;
            m_monsterLevel = value;

            if (onAniformLevelChanged != null)
                onAniformLevelChanged();
        }
    }

    public double championDropChips
    {
        get
        {
            return m_championDropChips;
        }
        set
        {
            // Unlike monsterLevel, this setter notifies even when the value is unchanged.
            this.m_championDropChips = value;

            NotifyStoreChipsChanged();
        }
    }

    public double droneDropChips
    {
        get
        {
            return m_droneDropChips;
        }
        set
        {
            this.m_droneDropChips = value;
            NotifyStoreChipsChanged();
        }
    }

    private static void NotifyStoreChipsChanged()
    {
        if (onStoreChipsChanged != null)
        {
            onStoreChipsChanged();
        }
    }

    public List<string> PrestigeAniformIds
    {
        get { return mprestigeAniformIds; }
    }

    public int GeneticUnlockCount
    {
        get
        {
            // Returns 0 while the hero module or its manager is not yet there, rather than
            // failing.
            var heroModule = HeroModule.Instance;
            if (heroModule == null)
            {
                return 0;
            }
            
            HeroMgr heroMgr = heroModule.HeroMgr;
            if (heroMgr == null)
            {
                return 0;
            }
            return heroMgr.GetUnlockedHeroCount();
        }
    }

    public AniformInfo PlayerMonster
    {
        get
        {
            // A null or empty id triggers selection from playerGroup. Load stores an empty string when
            // the key is absent.
            if (string.IsNullOrEmpty(m_monsterId))
            {
                ChangeMonsters();
            }
            // Built once and kept; later id changes must replace m_monsterInfo themselves.
            if (m_monsterInfo == null)
            {
                m_monsterInfo = new AniformInfo(ChaosModule.monstersCfg.GetMonsterCfg(m_monsterId), AniformType.Player, null);
            }

            return m_monsterInfo;
        }
    }

    public string MonsterId
    {
        get
        {
            return m_monsterId;
        }
    }

    public int StageMonsterCount
    {
        get
        {
            // Recomputes lazily, at most once per stage.
            UpdateStageMonsterCount();
            return m_stageCharacterCount;
        }
    }

    int m_stageMonsterUpdateStage = 0;
    public void UpdateStageMonsterCount()
    {
        // A bonus that changes within the same stage is picked up only after currentStage changes.
        if (m_stageMonsterUpdateStage == currentStage)
        {
            return;
        }

        m_stageMonsterUpdateStage = currentStage;

        double reduceValues = BuffVars.SkillTree_ReduceOpponentsNumber;
        // Eleven opponents minus the skill bonus, rounded up with a floor of 2: a bonus of 3.5
        // gives 7.5 and then 8, while a bonus of 10 gives 1, raised to 2.
        double count = 11 - reduceValues;

        m_stageCharacterCount = Formular.CeilToInt(count);
        if (m_stageCharacterCount < 2)
        {
            m_stageCharacterCount = 2;
        }
    }

    public float BossFightTimeLimit
    {
        get
        {
            double baseTimeLimit = (float)ChaosModule.commonParamCfg.GetFloat("BossFightTimeLimit");
            double addedTimeRatio = Formular.DoublePercentToDouble(BuffVars.SkillTree_AddBossTime);

            // For example, a base of 30 with addedTimeRatio at 0.2 gives 36.
            double timeLimit = baseTimeLimit * (1 + addedTimeRatio);
            return (float)timeLimit;
        }
    }

    public int EvolveLevel
    {
        get
        {
            // Read from config on every access, so it follows the current monster id.
            return ChaosModule.monstersCfg.GetEvolveLevelById(m_monsterId);
        }
    }

    public bool IsChamptionStage
    {
        get
        {
            // Every fifth stage counts: 5, 10, 15 and so on.
            return (currentStage % 5 == 0);
        }
    }

    public float ChestAppearChance
    {
        get
        {
            float baseValue = (float)ChaosModule.commonParamCfg.GetFloat("BaseHVTAppearChance");
            double reduceValue = Formular.DoublePercentToDouble(BuffVars.SkillTree_AddHighValueChance);
            // The skill bonus is added to the base chance, not multiplied.
            double value = baseValue + reduceValue;
            return (float)value;
        }
    }

    public int currentStage
    {
        get
        {
            return m_currentStage;
        }
        set
        {
            m_currentStage = value;
            // Every stage change also updates the best stage recorded for the current monster.
            SetAniformStage(m_monsterId);
        }
    }

    public void Load(Dictionary<string, object> dict)
    {
        // Missing keys fall back to defaults; an absent monster id becomes an empty string, and
        // PlayerMonster then selects one.
        m_monsterId = JSONUtil.GetStringFromDict(dict, "monsterId", string.Empty);

        // Goes through the property, so a changed level raises onAniformLevelChanged during the
        // load.
        monsterLevel = JSONUtil.GetIntFromDict(dict, "monsterLevel", 0);
        playerGroup = JSONUtil.GetIntFromDict(dict, "playerGroup", 0);
        m_currentStage = JSONUtil.GetIntFromDict(dict, "currentStage", 0);
        currentStageMonsterIndex = JSONUtil.GetIntFromDict(dict, "currentStageMonsterIndex", 0);
        isElementUnlocked = JSONUtil.GetBoolFromDict(dict, "isElementUnlocked", false);
        //已晋升怪物Id
        string ids = JSONUtil.GetStringFromDict(dict, "prestigeAniformIds", string.Empty);
        AnalysisPrestigeAniformIds(ids);
        lotteryCount = JSONUtil.GetIntFromDict(dict, "lotteryCount", 0);
        isLottering = JSONUtil.GetBoolFromDict(dict, "isLottering", false);
        isShowRateApp = JSONUtil.GetBoolFromDict(dict, "isShowRateApp", false);
        firstPlayStage = JSONUtil.GetIntFromDict(dict, "firstPlayStage", 0);

        // Backing fields are written directly so loading raises no store-chip events.
        this.m_championDropChips = JSONUtil.GetDoubleFromDict(dict, "championDropChips", 0);
        this.m_droneDropChips = JSONUtil.GetDoubleFromDict(dict, "droneDropChips", 0);
        this.totalEarnedChips = JSONUtil.GetDoubleFromDict(dict, "totalEarnedChips", 0);

        m_screenMainTabTag = JSONUtil.GetIntFromDict(dict, "screenMainTabTag", 0);

        m_shareFaceBookTime = JSONUtil.GetIntFromDict(dict, "shareFaceBookTime", 0);

        // Merged into the existing stage map; entries already present keep their value.
        string stageStr = JSONUtil.GetStringFromDict(dict, "aniformStage", string.Empty);
        AnalysisAniformStage(stageStr);

        m_userDataLoaded = true;
        if (onUserDataLoaded != null)
        {
            onUserDataLoaded();
        }
    }

    public Dictionary<string, object> Save()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // Keys match the ones Load reads; a null id is stored as null.
        dict["monsterId"] = m_monsterId;

        dict["monsterLevel"] = monsterLevel;
        dict["playerGroup"] = playerGroup;
        dict["currentStage"] = currentStage;
        dict["currentStageMonsterIndex"] = currentStageMonsterIndex;
        dict["isElementUnlocked"] = isElementUnlocked;
        dict["prestigeAniformIds"] = ConnectedPrestige();
        dict["lotteryCount"] = lotteryCount;
        dict["isLottering"] = isLottering;
        dict["isShowRateApp"] = isShowRateApp;
        dict["firstPlayStage"] = firstPlayStage;
        dict["championDropChips"] = this.m_championDropChips;
        dict["droneDropChips"] = this.m_droneDropChips;
        dict["totalEarnedChips"] = this.totalEarnedChips;

        dict["screenMainTabTag"] = m_screenMainTabTag;

        dict["shareFaceBookTime"] = m_shareFaceBookTime;

        dict["aniformStage"] = ConvertToAniformStage();

        return dict;
    }

    private void ChangeMonsters()
    {
        // Picks a monster from the configured selection for the current playerGroup.
        m_monsterId = ChaosModule.playerMonsterSelectCfg.SelectMonsters(playerGroup);
    }

    public void EvolveMonster()
    {
        AniformCfg.AniformPrototype indexAniformCfg = ChaosModule.monstersCfg.GetNextEvolveaniformId(m_monsterId);
        // With no next form the id stays the same, but the steps below still run.
        if (indexAniformCfg != null)
        {
            m_monsterId = indexAniformCfg.monsterId;
        }
        // Duplicates are ignored, so only a newly reached form is recorded and announced.
        AddPrestigeMonserID(m_monsterId);
        // PlayerMonster builds its cache only when it is null, so the cache is replaced here to
        // match the new id.
        m_monsterInfo = new AniformInfo(ChaosModule.monstersCfg.GetMonsterCfg(m_monsterId), AniformType.Player, null);

        FightMgr.Instance.ChangePlayer();

        if (onEvlove != null)
            onEvlove();
    }

    /// <summary>
    /// For tutorial use
    /// </summary>
    /// <returns></returns>
    public string GetNextEvolveAniformId()
    {
        // Numeric step of ten on the id, e.g. "1021" becomes "1031"; the id must parse as an int.
        // Past the evolve count the current id comes back unchanged.
        if (EvolveLevel <= EvloveModule.Instance.EvloveMgr.Count)
        {
            return (int.Parse(m_monsterId) + 10).ToString();
        }
        return m_monsterId;
    }

    /// <summary>
    /// 晋升怪物
    /// </summary>
    /// <param name="groupID">选择的怪物组</param>
    public void PrestigeMonser(int groupID)
    {
        // Listeners hear of the lottery before the monster is replaced.
        if (null != onLottery)
        {
            onLottery();
        }
        ++lotteryCount;
		m_monsterId = ChaosModule.playerMonsterSelectCfg.SelectMonsters(groupID);
        CLog.Log("PrestigeMonserID:" + m_monsterId);
        m_monsterInfo = new AniformInfo(ChaosModule.monstersCfg.GetMonsterCfg(m_monsterId), AniformType.Player, null);

        FightMgr.Instance.ChangePlayer();
        FightMgr.Instance.ChangeLotteryPlayer();

        // Stored last; later selections through ChangeMonsters draw from this group.
        this.playerGroup = groupID;
    }

    public void KeepLotteryState()
    {
        // Raises the lottery event and refreshes the lottery player without changing the monster
        // or lotteryCount.
        if (null != onLottery)
        {
            onLottery();
        }
        CLog.Log("KeepLotteryStateID:" + m_monsterId);
        FightMgr.Instance.ChangeLotteryPlayer();
    }

    public void AddPrestigeMonserID(string id)
    {
        if (!mprestigeAniformIds.Contains(id))
        {
            mprestigeAniformIds.Add(id);
            // A newly recorded id also records the current stage as its best.
            SetAniformStage(id);
            if (onAddPrestigeMonserID != null)
            {
                // Listeners get a count worked out from the whole list, not the new id.
                onAddPrestigeMonserID(ChaosModule.monstersCfg.GetAniformCount(mprestigeAniformIds));
            }
        }
    }

    public void PrestigeStage()
    {
        UILottery.isLotteryFirstLoad = false;
        //奖励初始货币
        double value = BuffVars.SkillTree_PrestigeStartCredits;
        // Negative bonuses are clamped to 0 credits.
        GameEconomic.AddSoftCurrency(value > 0 ? value : 0);
        //初始等级
        int level = (int)BuffVars.SkillTree_PrestigeStartLevel;
        // Level and stage restart at the skill-tree bonus value, or at 1 when it is 0 or less.
        monsterLevel = level > 0 ? level : 1;
        //初始关
        int stage = (int)BuffVars.SkillTree_PrestigeStartStage;
        currentStage = stage > 0 ? stage : 1;
        // Restarts at the first monster of the stage.
        currentStageMonsterIndex = 0;

        if (UILottery.isLotteryFirstLoad == false)
        {
            FightMgr.Instance.StartReloadFightByPrestige();
        }
    }

    public string UserId
    {
        get
        {
            if (m_userId == null)
            {
                // Read from the device once and cached for later calls.
                m_userId = SystemInfo.deviceUniqueIdentifier;
            }
            return m_userId;
        }
    }

    public string EncKey
    {
        get
        {
            // Gives the same value as UserId.
            return UserId;
        }
    }

    public void ResetForAniformPrestige()
    {
        isElementUnlocked = false;
    }

    public int GetFriendsAbilityCD()
    {
        int cd = ChaosModule.commonParamCfg.GetInt("FriendBtnCoolDownTime");
        double reduce = Formular.DoublePercentToDouble(BuffVars.Friends_ReduceFriendsAbilityCD);
        // Reduced by the percentage bonus, then truncated and clamped at 0; for example, 60 with a
        // 0.25 reduction gives 45.
        double cdf = cd * (1 - reduce);
        int cdi = (int)cdf;
        if (cdi < 0)
        {
            cdi = 0;
        }
        return cdi;
    }

    public bool CheckScreenMainTabTags(int id)
    {
        // id % 31 keeps the shift within 0 to 30, so bit 31 is never set and the result stays
        // positive for the > 0 test; id 33 maps to bit 2, the same as id 2.
        return ((m_screenMainTabTag & (1 << (id % 31))) > 0);
    }

    public void SetScreenMainTabTags(int id)
    {
        m_screenMainTabTag |= (1 << (id % 31));
    }

    public int GetShareFacebookTimes()
    {
        return m_shareFaceBookTime;
    }

    public void AddShareFacebookTimes()
    {
        ++m_shareFaceBookTime;
    }

    public void AnalysisAniformStage(string stageStr)
    {
        // The format is "codes:stages" with comma-separated lists paired by position, e.g.
        // "302,401:7,12" gives 302 to 7 and 401 to 12.
        string[] sArray = stageStr.Split(':');
        // Anything other than exactly one colon leaves the map unchanged.
        if (null == sArray || sArray.Length != 2)
        {
            return;
        }

        string[] aniformId = sArray[0].Split(',');
        string[] stage = sArray[1].Split(',');

        if (aniformId == null || stage == null || aniformId.Length == 0 || stage.Length == 0)
        {
            return;
        }

        try
        {
            for (int i = 0; i < aniformId.Length; ++i)
            {
                // An empty map saves as ":", which gives empty entries that are skipped here.
                if (string.IsNullOrEmpty(aniformId[i]))
                {
                    continue;
                }
                int id = int.Parse(aniformId[i]);
                if (aniformStageDic.ContainsKey(id))
                {
                    continue;
                }

                // Codes without a matching stage entry are dropped.
                if (i < stage.Length)
                {
                    int s = int.Parse(stage[i]);
                    aniformStageDic.Add(id, s);
                }
            }
        }
        catch (System.Exception e)
        {
            // A parse failure ends the loop; entries added before it stay in the map.
            Debug.LogWarning("Analysis Aniform Stage Exception : " + e.ToString());
        }

    }

    public void SetAniformStage(string aniformId)
    {
        AniformCfg.AniformPrototype aniformCfg = ChaosModule.monstersCfg.GetMonsterCfg(aniformId);
        //宝宝ID-皮肤ID -- 区分   Monster_id？ Monster_index = Monster_id / 10 ； aniformCfg.monsterIndex skin
        int aniformCode = (aniformCfg.monsterIndex * 100) + aniformCfg.skin;

        if (aniformStageDic.ContainsKey(aniformCode))
        {
            // Only raises the stored stage, never lowers it.
            if (aniformStageDic[aniformCode] < m_currentStage)
            {
                aniformStageDic[aniformCode] = m_currentStage;
            }
        }
        else
        {
            aniformStageDic.Add(aniformCode, m_currentStage);
        }

    }

    public int GetAniformHighestStage(string aniformId)
    {
        AniformCfg.AniformPrototype aniformCfg = ChaosModule.monstersCfg.GetMonsterCfg(aniformId);
        int aniformCode = (aniformCfg.monsterIndex * 100) + aniformCfg.skin;

        if (aniformStageDic.ContainsKey(aniformCode))
        {
            return aniformStageDic[aniformCode];
        }
        // A monster with no record reports stage 1.
        return 1;
    }

    /// <summary>
    /// Maps a monster code (index times 100 plus skin) to the highest stage reached with it.
    /// </summary>
    private Dictionary<int, int> aniformStageDic = new Dictionary<int, int>();

    public string ConvertToAniformStage()
    {
        string aniformCodeStr = string.Empty;
        string stageStr = string.Empty;
        // Codes and stages are appended in the same pass, so their positions line up for
        // AnalysisAniformStage.
        foreach (KeyValuePair<int, int> pair in aniformStageDic)
        {
            if (!string.IsNullOrEmpty(aniformCodeStr))
            {
                aniformCodeStr += ",";
            }
            aniformCodeStr += pair.Key;

            if (!string.IsNullOrEmpty(stageStr))
            {
                stageStr += ",";
            }
            stageStr += pair.Value;
        }

        return aniformCodeStr + ":" + stageStr;
    }

    private string ConnectedPrestige()
    {
        string str = string.Empty;
        // Joins ids with commas, e.g. "11,21"; an empty list gives an empty string.
        foreach (var id in mprestigeAniformIds)
        {
            if (str != string.Empty)
            {
                str += ",";
            }
            str += id;
        }
        return str;
    }

    private void AnalysisPrestigeAniformIds(string str)
    {
        var arrIds = str.Split(',');
        // Replaces the list outright, unlike the stage map, which Load merges into.
        mprestigeAniformIds = new List<string>(arrIds);
    }
}
