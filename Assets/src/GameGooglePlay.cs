/*
 * Mirrors local achievement progress and leaderboard scores to Google Play Games through the
 * Prime31 plugin. Start loads two CSV tables that map local ids to platform ids, hooks the view
 * and authentication events, and signs in; a successful sign-in reloads platform data, and a
 * successful reload caches the achievement metadata. Once user data is loaded as well, progress
 * and score events are subscribed and every local achievement is pushed once. Each push compares
 * local progress with the cached metadata and only unlocks or increments when the platform is
 * behind. OnDestroy removes every handler that Start and StartListenEvents add.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class GameGooglePlay : MonoBehaviour
{
    /// <summary>
    /// Asset names of the two mapping tables, both loaded from the "chaos" bundle in Start.
    /// </summary>
    static string ACHIEVEMENT_CFG_FILE = "Achievement_Googlecfg";
    static string LEADERBOARD_CFG_FILE = "Leaderboard_GoogleCfg";

    const string RELOAD_DATA_KEY = "GPGModelAllAchievementMetadataKey";

    /// <summary>
    /// Set by the first SyncAllAchievements; it also keeps HandleonUserDataLoaded from subscribing
    /// the progress and score handlers twice when a reload succeeds again.
    /// </summary>
    bool m_hasSyncAllAchievements = false;
    bool m_isRequestingPlatformDatas;

    //local achievement id -> platform's config
    Dictionary<string, PlatformIdConfig> m_achievementConfigs = new Dictionary<string, PlatformIdConfig>();

    //local leaderboard id -> platform's config
    Dictionary<string, PlatformIdConfig> m_leaderboardConfigs = new Dictionary<string, PlatformIdConfig>();

    //platform Achievement data
    Dictionary<string, GPGAchievementMetadata> m_platformDatas = new Dictionary<string, GPGAchievementMetadata>();

    /// <summary>
    /// Only authentication and the two view hooks start here; progress and score events wait for
    /// StartListenEvents, so nothing is pushed before the platform metadata and user data are both
    /// available.
    /// </summary>
    public void Start()
    {
        LoadPlatformAchievement("chaos", ACHIEVEMENT_CFG_FILE);
        LoadPlatformLeaderboard("chaos", LEADERBOARD_CFG_FILE);

        AchievementModule.onAchievementView += OnAchievementView;
        LeaderBoardModule.onLeaderBoardView += OnLeaderBoardView;

        GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;
        GPGManager.reloadDataForKeyFailedEvent += reloadDataForKeyFailedEvent;

        GPGManager.authenticationSucceededEvent += AuthenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += AuthenticationFailedEvent;

        CLog.Log("-------authenticate");
        // The outcome arrives through AuthenticationSucceededEvent or AuthenticationFailedEvent.
        PlayGameServices.authenticate();
    }

    /// <summary>
    /// Called from HandleonUserDataLoaded only while m_hasSyncAllAchievements is false, and
    /// SyncAllAchievements sets that flag right after, so these handlers are added once.
    /// </summary>
    public void StartListenEvents()
    {
        AchievementModule.onAchievementsProgress += HandleonUpdateAchievementProgress;
        LeaderBoardModule.onLeaderBoardDataUpdate += OnLeaderBoardDataUpdate;

        GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
        GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
        
        GPGManager.submitScoreFailedEvent += HandleSubmitScoreFailedEvent;
    }


    public void OnDestroy()
    {
        AchievementModule.onAchievementView -= OnAchievementView;
        LeaderBoardModule.onLeaderBoardView -= OnLeaderBoardView;

        AchievementModule.onAchievementsProgress -= HandleonUpdateAchievementProgress;
        LeaderBoardModule.onLeaderBoardDataUpdate -= OnLeaderBoardDataUpdate;

        GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;
        GPGManager.reloadDataForKeyFailedEvent -= reloadDataForKeyFailedEvent;

        GPGManager.authenticationSucceededEvent -= AuthenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= AuthenticationFailedEvent;

        GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
        GPGManager.incrementAchievementFailedEvent -= incrementAchievementFailedEvent;

        GPGManager.submitScoreFailedEvent -= HandleSubmitScoreFailedEvent;
    }

    #region authentication

    /// <summary>
    /// Every successful sign-in asks the plugin to reload achievement and leaderboard data.
    /// </summary>
    public void AuthenticationSucceededEvent(string userId)
    {
        CLog.Log("-------reloadAchievementAndLeaderboardData");
        PlayGameServices.reloadAchievementAndLeaderboardData();
    }

    public void AuthenticationFailedEvent(string error)
    {
        CLog.Log("-------Google Play authenticate failed : " + error);
    }

    #endregion
    
    #region reload platform Achievements

    /// <summary>
    /// Unsubscribes itself first, so it runs once per subscription; reloadDataForKeySucceededEvent
    /// also calls it directly when user data is already loaded.
    /// </summary>
    void HandleonUserDataLoaded()
    {
        //synchronize all achievements which have grabbed when app run. 
        PlayerDataMgr.onUserDataLoaded -= HandleonUserDataLoaded;
        if (!m_hasSyncAllAchievements)
        {
            StartListenEvents();
        }
        // Does nothing after its first run, so a later reload refreshes the cache without pushing
        // all achievements again.
        SyncAllAchievements();
    }

    /// <summary>
    /// Rebuilds the metadata cache from the plugin's list. On a null or empty list it returns early
    /// and the previous cache stays; null items are skipped, and for a repeated id the last item
    /// wins.
    /// </summary>
    void UpdatePlatformDatas()
    {
        List<GPGAchievementMetadata> datas = PlayGameServices.getAllAchievementMetadata();
        if (datas == null || datas.Count == 0)
        {
            CLog.LogWarning("---- ----GPGAchievementMetadata List is null or empty!");
            return;
        }
        m_platformDatas.Clear();
        foreach (GPGAchievementMetadata item in datas)
        {
            if (item == null)
            {
                CLog.LogWarning("-------------GPGAchievementMetadata is null");
                continue;
            }

            string id = item.achievementId;
            if (m_platformDatas.ContainsKey(id))
            {
                m_platformDatas[id] = item;
            }
            else
            {
                m_platformDatas.Add(id, item);
            }
        }
        CLog.Log("------------google platform achievement metadatas.count: " + m_platformDatas.Count);
    }

    #endregion

    /// <summary>
    /// Returns null when the local id has no row in the achievement table or the row is null;
    /// UpdateAchievement treats that as an achievement that is not synced.
    /// </summary>
    string LocalIdToPlatformId(string localId)
    {
        if (m_achievementConfigs == null || !m_achievementConfigs.ContainsKey(localId))
        {
            return null;
        }
        PlatformIdConfig config = m_achievementConfigs[localId];

        if(config == null)
        {
            return null;
        }
        return config.platformID;
    }

    /// <summary>
    /// Returns null when the platform id is not in the metadata cache.
    /// </summary>
    GPGAchievementMetadata GetPlatformMetadata(string platformAchievementId)
    {
        if (m_platformDatas.ContainsKey(platformAchievementId))
        {
            return m_platformDatas[platformAchievementId];
        }

        return null;
    }

    #region Synchronize Achievement
    /// <summary>
    /// The bool result of UpdateAchievement is not used here.
    /// </summary>
    void HandleonUpdateAchievementProgress(AchievementInfo achievement)
    {
        UpdateAchievement(achievement);
    }


    #endregion

    //--------------------------------------------------------------------

    void reloadDataForKeySucceededEvent(string param)
    {
        CLog.Log("GoogleAchievement.reloadDataForKeySucceededEvent: " + param);

        // Metadata is cached before any sync so UpdateAchievement can compare against it; if user
        // data is not ready yet, the sync waits for PlayerDataMgr.onUserDataLoaded.
        UpdatePlatformDatas();

        if (PlayerDataMgr.userDataLoaded)
        {
            HandleonUserDataLoaded();
        }
        else
        {
            PlayerDataMgr.onUserDataLoaded += HandleonUserDataLoaded;
        }
    }
    void reloadDataForKeyFailedEvent(string param)
    {
        CLog.LogWarning("GoogleAchievement.reloadDataForKeyFailedEvent: " + param);
    }

    void unlockAchievementFailedEvent(string achievementId, string error)
    {
        CLog.LogWarning("unlockAchievementFailedEvent.achievementId: " + achievementId + ", error: " + error);
    }

    void incrementAchievementFailedEvent(string achievementId, string error)
    {
        CLog.LogWarning("incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
    }
    #region Synchronize achievement
    /// <summary>
    /// Pushes every local achievement once per component lifetime; calls after the first only log
    /// and return.
    /// </summary>
    void SyncAllAchievements()
    {
        if (m_hasSyncAllAchievements)
        {
            CLog.Log("We has synchronized all achievements, so just return");
            return;
        }
        m_hasSyncAllAchievements = true;

        List<AchievementInfo> achievements = AchievementModule.Instance.GetAllAchievements();
        foreach (AchievementInfo item in achievements)
        {
            UpdateAchievement(item);
        }

    }

    /// <summary>
    /// Returns true only when a call was sent to the platform. Achievements with no platform id, no
    /// cached metadata, or platform state 0, which is logged as completed, are skipped. Type 0 is
    /// treated as a one-shot unlock, sent once the local completion ratio reaches 1; type 1 as
    /// incremental; any other type sends nothing.
    /// </summary>
    private bool UpdateAchievement(AchievementInfo achievement)
    {
        string localId = achievement.GetId;
        string platformId = LocalIdToPlatformId(localId);
        if (string.IsNullOrEmpty(platformId))
        {
            CLog.Log(string.Format("Achievement {0} isn't in {1}.csv, maybe it doesn't need synchronize.", localId, ACHIEVEMENT_CFG_FILE));
            return false;
        }

        GPGAchievementMetadata platformData = GetPlatformMetadata(platformId);
        if (platformData == null)
        {
            CLog.LogWarning(string.Format("Can't find achievement {0} -> {1} in platform", localId, platformId));
            return false;
        }
        if (platformData.state == 0)
        {
            CLog.Log(string.Format("Achievement {0} -> {1} is completed in platform, so it doesn't need synchronize.", localId, platformId));
            return false;
        }
        CLog.Log(string.Format("platformData.type " + platformData.type, new object[0]));
        if (platformData.type == 0)
        {
            float degree = achievement.CompletionRatio();
            CLog.Log(string.Format("degree " + degree, new object[0]));
            if (degree >=1)
            {
                CLog.Log(string.Format("Sync ok! Unlock non-incremental achievement {0} -> {1}, degree = {2}", localId, platformId, degree));
				PlayGameServices.unlockAchievement(platformId,true);
                return true;
            }
        }

        // Local progress is rescaled to the platform's step count and only the difference is sent;
        // currentValue 30 of maxValue 50 with 10 platform steps gives 30*10/50 = 6, and with 4
        // steps already completed, 2 are sent. Integer division rounds down, so partial steps wait
        // for more progress.
        if (platformData.type == 1)
        {
            int currentValue = 0;
            int maxValue = 1;
            achievement.CompletionRatio(out currentValue, out maxValue);

            int platformTotalSteps = platformData.numberOfSteps;    
            int localNewSteps = currentValue * platformData.numberOfSteps / maxValue;

            int dtSteps = localNewSteps - platformData.completedSteps;
            CLog.Log(string.Format("dtSteps " + dtSteps, new object[0]));
            if (dtSteps > 0)
            {
                CLog.Log(string.Format("Sync ok! Update incremental achievement {0} -> {1}: totalSteps={2}, newSteps={3}, dtSteps={4}", localId, platformId, platformTotalSteps, localNewSteps, dtSteps));
                PlayGameServices.incrementAchievement(platformId, dtSteps);
                // Updating the cached count keeps a later progress event from sending the same
                // steps again before the metadata is reloaded.
                platformData.completedSteps = localNewSteps;
                return true;
            }
        }
        
        return false;
    }
    #endregion



    /// <summary>
    /// Submits the leaderboard's current value only when its local id has a row in the leaderboard
    /// table; unmapped leaderboards are ignored.
    /// </summary>
    public void OnLeaderBoardDataUpdate(LeaderBoardInfo leaderBoardInfo)
    {
        if (m_leaderboardConfigs == null || !m_leaderboardConfigs.ContainsKey(leaderBoardInfo.ID))
        {
            return;
        }

        string platformLeaderboardId = m_leaderboardConfigs[leaderBoardInfo.ID].platformID;
        long score = leaderBoardInfo.GetData();

        CLog.Log(string.Format("UpdateLeaderboard: platformLeaderboardId={0}, score={1}", platformLeaderboardId, score));
        PlayGameServices.submitScore(platformLeaderboardId, score, string.Empty);
    }


    #region LeaderBoard Interface

    void HandleSubmitScoreFailedEvent(string leaderboardId, string error)
    {
        CLog.LogWarning("HandleSubmitScoreFailedEvent.leaderboardId: " + leaderboardId + ", error: " + error);
    }
    #endregion
    #region Achievement Interface
    /// <summary>
    /// When not signed in, the request only starts authentication; the achievement list is not
    /// shown by this call, so it must be requested again after sign-in.
    /// </summary>
    public void OnAchievementView()
    {
        if (!PlayGameServices.isSignedIn())
        {
            PlayGameServices.authenticate();
            return;
        }
        PlayGameServices.showAchievements();
    }
    /// <summary>
    /// Same sign-in check as OnAchievementView, for the leaderboard list.
    /// </summary>
    public void OnLeaderBoardView()
    {
        if (!PlayGameServices.isSignedIn())
        {
            PlayGameServices.authenticate();
            return;
        }
        PlayGameServices.showLeaderboards();
    }
    #endregion
    /// <summary>
    /// One CSV row read by FileHelpers in field order: the local id, then the platform id; the
    /// header line and empty lines are skipped.
    /// </summary>
    [FileHelpers.DelimitedRecord(",")]
    [FileHelpers.IgnoreFirst]
    [FileHelpers.IgnoreEmptyLines()]
    class PlatformIdConfig
    {
        public string id;
        public string platformID;
    }

    /// <summary>
    /// Returns false and keeps the old table when the asset can't be loaded; otherwise clears and
    /// refills it, keeping the first row for a repeated id.
    /// </summary>
    public bool LoadPlatformAchievement(string bundleName, string assetName)
    {
        TextAsset cfgText;
        cfgText = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (cfgText == null)
        {
            return false;
        }
        m_achievementConfigs.Clear();
        var engine = new FileHelpers.FileHelperEngine(typeof(PlatformIdConfig));
        var records = engine.ReadString(cfgText.text) as PlatformIdConfig[];
        for (int i = 0; i < records.Length; ++i)
        {
            if (m_achievementConfigs.ContainsKey(records[i].id))
            {
                continue;
            }
            m_achievementConfigs.Add(records[i].id, records[i]);
        }
        return true;
    }

    /// <summary>
    /// Same loading rules as LoadPlatformAchievement, filling the leaderboard table instead.
    /// </summary>
    public bool LoadPlatformLeaderboard(string bundleName, string assetName)
    {
        TextAsset cfgText;
        cfgText = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (cfgText == null)
        {
            return false;
        }
        m_leaderboardConfigs.Clear();
        var engine = new FileHelpers.FileHelperEngine(typeof(PlatformIdConfig));
        var records = engine.ReadString(cfgText.text) as PlatformIdConfig[];
        for (int i = 0; i < records.Length; ++i)
        {
            if (m_leaderboardConfigs.ContainsKey(records[i].id))
            {
                continue;
            }
            m_leaderboardConfigs.Add(records[i].id, records[i]);
        }
        return true;
    }
}
