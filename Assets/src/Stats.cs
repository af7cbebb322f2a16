/*
 * Tracks one player statistic per instance, with behaviour chosen by the prototype's StatsType.
 * StartListenEvents subscribes at most one handler to a game event; that handler adds to or
 * replaces m_curValue, and each such change raises the static onStatusChanged. StopListenEvents
 * removes the same handler, so the two calls must be paired. Per-stat values round-trip through
 * Data via SetData and ToData. Special-use counts and the last counted login date are static,
 * shared by every instance and saved once through SharedData. m_initValue keeps the value from
 * construction or the last load, so the session's played time can be added on top of it.
 */
using System;
using System.Collections.Generic;

public class Stats
{
    /// <summary>
    /// Saved value of one stat; SetData matches it back by statsId.
    /// </summary>
    public class Data
    {
        public int statsId;
        public double curValue;

        public Data()
        {

        }
    }

    /// <summary>
    /// Saved form of the static state shared by all stats: one use count per special index, plus
    /// the date of the last day counted for days played.
    /// </summary>
    public class SharedData
    {
        public List<double> specialUsedCounts = new List<double>();
        public int loginYear;
        public int loginMonth;
        public int loginDay;

        public SharedData()
        {

        }

        /// <summary>
        /// Clears the list first so a reload doesn't append to old counts. Counts are read in saved
        /// order, so position i belongs to special index i.
        /// </summary>
        public void LoadFrom(Dictionary<string, object> dict)
        {
            specialUsedCounts.Clear();

            List<object> specialUsedList = JSONUtil.GetListFromDict(dict, "specialUsedCounts");
            int count = JSONUtil.GetCount(specialUsedList);
            for (int i = 0; i < count; i++)
            {
                double specialUsedCount = JSONUtil.ObjectToDouble(specialUsedList[i]);
                specialUsedCounts.Add(specialUsedCount);
            }

            loginYear = JSONUtil.GetIntFromDict(dict, "loginYear");
            loginMonth = JSONUtil.GetIntFromDict(dict, "loginMonth");
            loginDay = JSONUtil.GetIntFromDict(dict, "loginDay");
        }

        /// <summary>
        /// Stores the list object itself under the same keys that LoadFrom reads.
        /// </summary>
        public Dictionary<string, object> SaveTo()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict["specialUsedCounts"] = specialUsedCounts;
            dict["loginYear"] = loginYear;
            dict["loginMonth"] = loginMonth;
            dict["loginDay"] = loginDay;
            return dict;
        }
    }


    /// <summary>
    /// Static, so one subscription hears every stat; it receives the Stats instance that changed.
    /// </summary>
    public static event Action<Stats> onStatusChanged;

    private StatsPrototype m_prototype;
    private double m_curValue;
    /// <summary>
    /// Base for the time-played stat, which adds the current session's seconds to it instead of
    /// accumulating. Reset by SetData.
    /// </summary>
    private double m_initValue;

    /// <summary>
    /// Date of the last day counted by the DaysPlayed handler. It is static, so every instance
    /// compares against the same date, and it is saved in SharedData.
    /// </summary>
    private static int m_loginYear;
    private static int m_loginMonth;
    private static int m_loginDay;

    /// <summary>
    /// special使用次数数组的下标，对应special index
    /// </summary>
    private static double[] m_specialUsedCounts = new double[6];

    /// <summary>
    /// Only three types start above zero or below it; every other type keeps the default 0.
    /// </summary>
    public Stats(StatsPrototype prototype)
    {
        m_prototype = prototype;

        switch (m_prototype.statsType)
        {
            case StatsType.NumberOfStagesCompleted:
                    // 已经通过第一关
                m_curValue = 1;
                break;

            case StatsType.HighestAniformLevel:
                    // 等级从1开始
                m_curValue = 1;
                break;

            case StatsType.FavouriteSpecial:
                    // 初始化为-1，表示还没有记录
                m_curValue = -1;
                break;
        }

        // Taken after the switch so the time-played base equals the starting value. SetData later
        // overwrites both fields together.
        m_initValue = m_curValue;
    }

    public int StatsId
    {
        get { return m_prototype.statsId; }
    }

    public StatsType StatsType
    {
        get { return m_prototype.statsType; }
    }

    public string GetLocalizedDesc()
    {
        return m_prototype.localizedDesc;
    }

    public double GetCurValue()
    {
        return m_curValue;
    }

    /// <summary>
    /// Time played is formatted through the prototype's localized template and favourite special as
    /// that special's name. Every other type goes through GameParse.UnitStringFromDouble.
    /// </summary>
    public string GetFormattedCurValue()
    {
        string formattedString = string.Empty;
        switch (m_prototype.statsType)
        {
            case StatsType.TimePlayed:
                formattedString = FormatTimePlayed(m_curValue);
                break;

            case StatsType.FavouriteSpecial:
                formattedString = FormatFavouriteSpecial((int)m_curValue);
                break;

            default:
                formattedString = GameParse.UnitStringFromDouble(m_curValue);
                break;
        }

        return formattedString;
    }

    #region Format
    /// <summary>
    /// Seconds are truncated to int, and the first two fields returned by TimeUtil.ConvertTimeToHMS
    /// fill placeholders {0} and {1}. localizedValue is loaded only for TimePlayed prototypes,
    /// which is the only type routed here.
    /// </summary>
    private string FormatTimePlayed(double seconds)
    {
        int[] hms = TimeUtil.ConvertTimeToHMS((int)seconds);
        string formattedText =  string.Format(m_prototype.localizedValue, hms[0], hms[1]);
        return formattedText;
    }

    /// <summary>
    /// Returns an empty string in three cases: nothing has been recorded yet (-1), the special
    /// manager is unavailable, or the index maps to no special.
    /// </summary>
    private string FormatFavouriteSpecial(int specialIndex)
    {
        string formattedString = string.Empty;
        if (specialIndex < 0)
        {
            return formattedString;
        }

        AniformSpecialMgr specialMgr = AniformSpecialModule.Instance.SpecialMgr;
        if (specialMgr == null)
        {
            return formattedString;
        }

        AniformSpecial aniformSpecial = specialMgr.GetByIndex(specialIndex);
        if (aniformSpecial == null)
        {
            return formattedString;
        }

        formattedString = aniformSpecial.LocalizedName;
        return formattedString;
    }
    #endregion

    #region Listen event
    /// <summary>
    /// Only the handler for this stat's type is attached; types without a case listen to nothing. A
    /// second call without StopListenEvents attaches the handler again, so each event would then be
    /// counted twice.
    /// </summary>
    public void StartListenEvents()
    {
        switch (m_prototype.statsType)
        {
            case StatsType.NumberOfStagesCompleted:
                FightMgr.OnStageChanged += HandleOnNumberOfStagesCompleted;
                break;

            case StatsType.HighestStageEver:
                FightMgr.OnStageChanged += HandleOnHighestStageEver;
                break;

            // The regular, boss and champion counters all hang on OnEnemyDead, and each handler
            // filters on the AniformType it receives.
            case StatsType.NumberOfRegularOpponentsDefeated:
                FightMgr.OnEnemyDead += HandleOnNumberOfRegularOpponentsDefeated;
                break;

            case StatsType.NumberOfBossesDefeated:
                FightMgr.OnEnemyDead += HandleOnNumberOfBossesDefeated;
                break;

            case StatsType.NumberOfChampionsDefeated:
                FightMgr.OnEnemyDead += HandleOnNumberOfChampionsDefeated;
                break;

            case StatsType.NumberOfTimesDefeatedByBossAndChampion:
                FightMgr.OnPlayerDefeated += HandleOnNumberOfTimesDefeatedByBossAndChampion;
                break;

            case StatsType.NumberOfCriticalHits:
                FightMgr.OnEnemyTapDamaged += HandleOnNumberOfCriticalHits;
                break;

            case StatsType.NumberOfDronesExploded:
                FightDropController.onDronBoom += HandleOnNumberOfDronesExploded;
                break;

            // The three currency counters share onEconomicUpdate, and each handler keeps only its
            // own EconomicType.
            case StatsType.NumberOfCreditsCollected:
                GameEconomic.onEconomicUpdate += HandleOnNumberOfCreditsCollected;
                break;

            case StatsType.NumberOfCrystalCollected:
                GameEconomic.onEconomicUpdate += HandleOnNumberOfCrystalCollected;
                break;

            case StatsType.NumberOfChipsCollected:
                GameEconomic.onEconomicUpdate += HandleOnNumberOfChipsCollected;
                break;

            case StatsType.NumberOfPrestiges:
                UILottery.onPrestigeFinish += HandleOnNumberOfPrestiges;
                break;

            case StatsType.DaysPlayed:
                GameCore.onGameStart += HandleOnDaysPlayed;
                break;

            case StatsType.TimePlayed:
                TimePlayedStats.onTimeUpdate += HandleonTimePlayed;
                break;

            case StatsType.HighestTotalGMDPS:
                Hero.onHeroTotalDPSChanged += HandleOnHighestTotalGMDPS;
                break;

            case StatsType.HighestTotalTapDamage:
                DPSCalculator.OnTotalDpsChanged += HandleOnHighestTotalTapDamage;
                break;

            case StatsType.HighestAniformLevel:
                MonsterLevelUp.onMonsterLevelUp += HandleOnHighestAniformLevel;
                break;

            case StatsType.FavouriteSpecial:
                AniformSpecial.onSpecialActiveBegin += HandleOnFavouriteSpecial;
                break;

            case StatsType.NumberOfMissionsCompleted:
                Mission.onMissionGoalAchieved += HandleOnNumberOfMissionsCompleted;
                break;

            case StatsType.NumberOfFriendsAdded:
                UIFriendTab.OnFriendReceived += HandleOnNumberOfFriendsAdded;
                break;

            case StatsType.NumberOfTimesCalledForFriendHelp:
                FightMgr.OnFriendAssistedStart += HandleOnNumberOfTimesCalledForFriendHelp;
                break;

            // The unlocked and leveled-up counters share onSkillLevelUp and split events by
            // levelFrom.
            case StatsType.NumberOfSkillTreeNodesUnlocked:
                Skill.onSkillLevelUp += HandleOnNumberOfSkillTreeNodesUnlocked;
                break;

            case StatsType.NumberOfSkillTreeNodesLeveledUp:
                Skill.onSkillLevelUp += HandleOnNumberOfSkillTreeNodesLeveledUp;
                break;

            case StatsType.NumberOfAniformsCollected:
                PlayerDataMgr.onAddPrestigeMonserID += HandleOnNumberOfAniformsCollected;
                break;

        }
    }

    /// <summary>
    /// Mirrors StartListenEvents case by case. Unsubscribing has to name the same method, otherwise
    /// the delegate stays attached and the stat keeps counting after release.
    /// </summary>
    public void StopListenEvents()
    {
        switch (m_prototype.statsType)
        {
            case StatsType.NumberOfStagesCompleted:
                FightMgr.OnStageChanged -= HandleOnNumberOfStagesCompleted;
                break;

            case StatsType.HighestStageEver:
                FightMgr.OnStageChanged -= HandleOnHighestStageEver;
                break;

            case StatsType.NumberOfRegularOpponentsDefeated:
                FightMgr.OnEnemyDead -= HandleOnNumberOfRegularOpponentsDefeated;
                break;

            case StatsType.NumberOfBossesDefeated:
                FightMgr.OnEnemyDead -= HandleOnNumberOfBossesDefeated;
                break;

            case StatsType.NumberOfChampionsDefeated:
                FightMgr.OnEnemyDead -= HandleOnNumberOfChampionsDefeated;
                break;

            case StatsType.NumberOfTimesDefeatedByBossAndChampion:
                FightMgr.OnPlayerDefeated -= HandleOnNumberOfTimesDefeatedByBossAndChampion;
                break;

            case StatsType.NumberOfCriticalHits:
                FightMgr.OnEnemyTapDamaged -= HandleOnNumberOfCriticalHits;
                break;

            case StatsType.NumberOfDronesExploded:
                FightDropController.onDronBoom -= HandleOnNumberOfDronesExploded;
                break;

            case StatsType.NumberOfCreditsCollected:
                GameEconomic.onEconomicUpdate -= HandleOnNumberOfCreditsCollected;
                break;

            case StatsType.NumberOfCrystalCollected:
                GameEconomic.onEconomicUpdate -= HandleOnNumberOfCrystalCollected;
                break;

            case StatsType.NumberOfChipsCollected:
                GameEconomic.onEconomicUpdate -= HandleOnNumberOfChipsCollected;
                break;

            case StatsType.NumberOfPrestiges:
                UILottery.onPrestigeFinish -= HandleOnNumberOfPrestiges;
                break;

            case StatsType.DaysPlayed:
                GameCore.onGameStart -= HandleOnDaysPlayed;
                break;

            case StatsType.TimePlayed:
                TimePlayedStats.onTimeUpdate -= HandleonTimePlayed;
                break;

            case StatsType.HighestTotalGMDPS:
                Hero.onHeroTotalDPSChanged -= HandleOnHighestTotalGMDPS;
                break;

            case StatsType.HighestTotalTapDamage:
                DPSCalculator.OnTotalDpsChanged -= HandleOnHighestTotalTapDamage;
                break;

            case StatsType.HighestAniformLevel:
                MonsterLevelUp.onMonsterLevelUp -= HandleOnHighestAniformLevel;
                break;

            case StatsType.FavouriteSpecial:
                AniformSpecial.onSpecialActiveBegin -= HandleOnFavouriteSpecial;
                break;

            case StatsType.NumberOfMissionsCompleted:
                Mission.onMissionGoalAchieved -= HandleOnNumberOfMissionsCompleted;
                break;

            case StatsType.NumberOfFriendsAdded:
                UIFriendTab.OnFriendReceived -= HandleOnNumberOfFriendsAdded;
                break;

            case StatsType.NumberOfTimesCalledForFriendHelp:
                FightMgr.OnFriendAssistedStart -= HandleOnNumberOfTimesCalledForFriendHelp;
                break;

            case StatsType.NumberOfSkillTreeNodesUnlocked:
                Skill.onSkillLevelUp -= HandleOnNumberOfSkillTreeNodesUnlocked;
                break;

            case StatsType.NumberOfSkillTreeNodesLeveledUp:
                Skill.onSkillLevelUp -= HandleOnNumberOfSkillTreeNodesLeveledUp;
                break;

            case StatsType.NumberOfAniformsCollected:
                PlayerDataMgr.onAddPrestigeMonserID -= HandleOnNumberOfAniformsCollected;
                break;
        }
    }

    /// <summary>
    /// Adds one for every OnStageChanged without looking at which stage was reached.
    /// </summary>
    private void HandleOnNumberOfStagesCompleted()
    {
        AddCurValue(1);
    }

    /// <summary>
    /// Reads the stage from PlayerDataMgr rather than from the event, and only ever raises the
    /// record. For example, with a record of 12, moving to stage 9 leaves it at 12.
    /// </summary>
    private void HandleOnHighestStageEver()
    {
        int stage = PlayerDataMgr.Instance.currentStage;
        if (stage > m_curValue)
        {
            SetCurValue(stage);
        }
    }

    private void HandleOnNumberOfRegularOpponentsDefeated(AniformType aniformType)
    {
        if (aniformType != AniformType.EnemyCommon)
        {
            return;
        }

        AddCurValue(1);
    }

    private void HandleOnNumberOfBossesDefeated(AniformType aniformType)
    {
        if (aniformType != AniformType.EnemyBoss)
        {
            return;
        }

        AddCurValue(1);
    }

    private void HandleOnNumberOfChampionsDefeated(AniformType aniformType)
    {
        if (aniformType != AniformType.EnemyChampion)
        {
            return;
        }

        AddCurValue(1);
    }

    /// <summary>
    /// Counts a defeat only when the type passed is a boss or a champion; any other type is
    /// ignored.
    /// </summary>
    private void HandleOnNumberOfTimesDefeatedByBossAndChampion(AniformType aniformType)
    {
        if (aniformType == AniformType.EnemyBoss || aniformType == AniformType.EnemyChampion)
        {
            AddCurValue(1);
        }
    }

    /// <summary>
    /// Counts critical hits rather than damage; damage and isSpecial are not used.
    /// </summary>
    private void HandleOnNumberOfCriticalHits(double damage, bool critical, bool isSpecial)
    {
        if (critical)
        {
            AddCurValue(1);
        }
    }

    private void HandleOnNumberOfDronesExploded()
    {
        AddCurValue(1);
    }

    /// <summary>
    /// Counts only increases of soft currency, so the stat becomes the total ever collected. For
    /// example, 100 to 250 adds 150, while 250 to 200 adds nothing because spending is skipped.
    /// </summary>
    private void HandleOnNumberOfCreditsCollected(EconomicType type, double oldValue, double currentValue)
    {
        if (type != EconomicType.SoftCurrency)
        {
            return;
        }

        if (currentValue <= oldValue)
        {
            return;
        }

        double valueDiff = currentValue - oldValue;
        AddCurValue(valueDiff);
    }

    /// <summary>
    /// Same rule as the credits counter, applied to hard currency.
    /// </summary>
    private void HandleOnNumberOfCrystalCollected(EconomicType type, double oldValue, double currentValue)
    {
        if (type != EconomicType.HardCurrency)
        {
            return;
        }

        if (currentValue <= oldValue)
        {
            return;
        }

        double valueDiff = currentValue - oldValue;
        AddCurValue(valueDiff);
    }

    /// <summary>
    /// Same rule as the credits counter, applied to DNA.
    /// </summary>
    private void HandleOnNumberOfChipsCollected(EconomicType type, double oldValue, double currentValue)
    {
        if (type != EconomicType.DNA)
        {
            return;
        }

        if (currentValue <= oldValue)
        {
            return;
        }

        double valueDiff = currentValue - oldValue;
        AddCurValue(valueDiff);
    }

    /// <summary>
    /// The prestige monster id is not used; each finished prestige adds one.
    /// </summary>
    private void HandleOnNumberOfPrestiges(string prestigeMonsterId)
    {
        AddCurValue(1);
    }

    /// <summary>
    /// Counts distinct local calendar days. A game start on the stored date adds nothing. A start
    /// on any other day, earlier or later, stores that date and adds one, so two starts on the same
    /// day count once.
    /// </summary>
    private void HandleOnDaysPlayed()
    {
        DateTime now = DateTime.Today;
        int year = now.Year;
        int month = now.Month;
        int day = now.Day;
        if (year != m_loginYear || month != m_loginMonth || day != m_loginDay)
        {
            m_loginYear = year;
            m_loginMonth = month;
            m_loginDay = day;
            AddCurValue(1);
        }
    }

    /// <summary>
    /// playedTime covers the current session only, and the value replaces rather than adds, so
    /// repeated updates don't stack. For example, a loaded total of 3600 and a session of 120
    /// seconds gives 3720.
    /// </summary>
    private void HandleonTimePlayed(float playedTime)
    {
        double curValue = m_initValue + playedTime;
        SetCurValue(curValue);
    }

    /// <summary>
    /// Keeps the highest total DPS reported so far.
    /// </summary>
    private void HandleOnHighestTotalGMDPS(double totalGMDPS)
    {
        if (totalGMDPS > m_curValue)
        {
            SetCurValue(totalGMDPS);
        }
    }

    /// <summary>
    /// Tap damage is derived by subtracting the player's passive damage per second from total DPS.
    /// For example, a total of 500 with a passive of 320 gives 180, which is stored only if it
    /// beats the current record.
    /// </summary>
    private void HandleOnHighestTotalTapDamage(double totalDPS)
    {
        double totalTapDamage = totalDPS - FightMgr.Instance.player.PassiveDamagePerSecond;
        if (totalTapDamage > m_curValue)
        {
            SetCurValue(totalTapDamage);
        }
    }

    /// <summary>
    /// softCurrency is not used. The record starts at 1 from the constructor, so a level-1 report
    /// never changes it.
    /// </summary>
    private void HandleOnHighestAniformLevel(int level, double softCurrency)
    {
        double aniformLevel = level;
        if (aniformLevel > m_curValue)
        {
            SetCurValue(aniformLevel);
        }
    }

    /// <summary>
    /// Maps the special id to an index and ignores indices outside the six shared counters. It then
    /// counts the use and stores the index of the most-used special, not a count.
    /// </summary>
    private void HandleOnFavouriteSpecial(int specialId, double activeBeginTime, double activeEndTime)
    {
        AniformSpecialMgr specialMgr = AniformSpecialModule.Instance.SpecialMgr;
        if (specialMgr == null)
        {
            return;
        }

        int specialIndex = specialMgr.IdToIndex(specialId);
        if (specialIndex < 0 || specialIndex >= m_specialUsedCounts.Length)
        {
            return;
        }

        m_specialUsedCounts[specialIndex] += 1;

        // Recomputed after every use, so the favourite switches once another special's count
        // strictly passes it. For example, counts [3,4,4,0,0,0] keep index 1 because ties go to
        // the lower index.
        int favouriteSpecialIndex = FindFavouriteSpecialIndex();
        SetCurValue(favouriteSpecialIndex);
    }

    /// <summary>
    /// The stage argument is not used; each achieved mission goal adds one.
    /// </summary>
    private void HandleOnNumberOfMissionsCompleted(int stage)
    {
        AddCurValue(1);
    }

    /// <summary>
    /// A levelFrom of 0 feeds this stat and 1 or more feeds the leveled-up stat, so a non-negative
    /// levelFrom is counted in exactly one of the two.
    /// </summary>
    private void HandleOnNumberOfSkillTreeNodesUnlocked(Skill.Category skillCategory, int skillNodeId, int levelFrom, int levelTo)
    {
        if (levelFrom == 0)
        {
            AddCurValue(1);
        }
    }

    private void HandleOnNumberOfSkillTreeNodesLeveledUp(Skill.Category skillCategory, int skillNodeId, int levelFrom, int levelTo)
    {
        if (levelFrom >= 1)
        {
            AddCurValue(1);
        }
    }

    /// <summary>
    /// Takes the reported count as is, so this stat can go down as well as up.
    /// </summary>
    private void HandleOnNumberOfAniformsCollected(int collectedAniformCount)
    {
        SetCurValue(collectedAniformCount);
    }

    /// <summary>
    /// Only raises the value; a lower total friend count leaves the stat unchanged.
    /// </summary>
    private void HandleOnNumberOfFriendsAdded(int totalFriendCount)
    {
        if (totalFriendCount > m_curValue)
        {
            SetCurValue(totalFriendCount);
        }
    }

    private void HandleOnNumberOfTimesCalledForFriendHelp()
    {
        AddCurValue(1);
    }
    #endregion

    #region Status changed
    private void NotifyStatusChanged()
    {
        if (onStatusChanged != null)
        {
            onStatusChanged(this);
        }
    }

    /// <summary>
    /// Both mutators notify listeners, so every handler change is published. SetData writes the
    /// field directly and notifies no one.
    /// </summary>
    private void AddCurValue(double addedValue)
    {
        m_curValue += addedValue;
        NotifyStatusChanged();
    }

    private void SetCurValue(double directValue)
    {
        m_curValue = directValue;
        NotifyStatusChanged();
    }
    #endregion

    #region SpecialUsed

    /// <summary>
    /// 从特殊使用次数中查找最大值对应的下标
    /// </summary>
    private static int FindFavouriteSpecialIndex()
    {
        // Starts from index 0 and moves only on a strictly greater count, so ties resolve to the
        // lowest index.
        int index = 0;
        double maxUsedCount = m_specialUsedCounts[0];
        for (int i = 1; i < m_specialUsedCounts.Length; i++)
        {
            if (m_specialUsedCounts[i] > maxUsedCount)
            {
                maxUsedCount = m_specialUsedCounts[i];
                index = i;
            }
        }

        return index;
    }
    #endregion

    #region Save & Load
    /// <summary>
    /// Null data is ignored, and a mismatched id is logged and skipped, keeping the current value.
    /// </summary>
    public void SetData(Stats.Data data)
    {
        if (data == null)
        {
            return;
        }

        if (this.StatsId != data.statsId)
        {
            CLog.LogError(string.Format("Stats.SetData() error. expected statsId: {0}, actual statsId: {1}", this.StatsId, data.statsId));
            return;
        }

        // Resetting m_initValue as well makes time played resume from the loaded total.
        m_curValue = data.curValue;
        m_initValue = m_curValue;
    }

    public Stats.Data ToData()
    {
        Stats.Data data = new Stats.Data();
        data.statsId = this.StatsId;
        data.curValue = m_curValue;
        return data;
    }

    // Shared Data
    public static void SetSharedData(Stats.SharedData data)
    {
        if (data == null)
        {
            return;
        }

        // Each slot is zeroed before copying, so a shorter saved list leaves the remaining slots
        // at 0. Saved entries beyond the array length are dropped.
        for (int i = 0; i < m_specialUsedCounts.Length; i++)
        {
            m_specialUsedCounts[i] = 0; // 对于旧存档，要清空数据
            if (i < data.specialUsedCounts.Count)
            {
                m_specialUsedCounts[i] = data.specialUsedCounts[i];
            }
        }

        m_loginYear = data.loginYear;
        m_loginMonth = data.loginMonth;
        m_loginDay = data.loginDay;
    }

    /// <summary>
    /// Copies the counters into a new list, so the saved data does not alias the static array.
    /// </summary>
    public static Stats.SharedData ToSharedData()
    {
        Stats.SharedData data = new Stats.SharedData();
        for (int i = 0; i < m_specialUsedCounts.Length; i++)
        {
            data.specialUsedCounts.Add(m_specialUsedCounts[i]);
        }

        data.loginYear = m_loginYear;
        data.loginMonth = m_loginMonth;
        data.loginDay = m_loginDay;

        return data;
    }
    #endregion
}
