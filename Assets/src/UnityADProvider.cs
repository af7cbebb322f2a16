/*
 * Adapts Unity Ads to ADProvider for normal and incentivized video, each on its own placement id.
 * Init initializes the SDK with the app id from the common parameter config. No events are
 * subscribed; each show passes HandleShowResult as its result callback, and the begin notification
 * is raised right after Show rather than from an SDK callback.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityADProvider : ADProvider
{
    #region members

    private static string DEFAULT_ZONE_ID;
    /// <summary>
    /// Placement name used for incentivized readiness checks and shows.
    /// </summary>
    private static string REWARDED_ZONE_ID = "rewardedVideoZone";

    #endregion



    #region APIs

    public UnityADProvider()
        : base()
    {
    }

    public override void Init()
    {
        string appId = ChaosModule.commonParamCfg.GetString("UnityAds_Android_AppId");
        
        Advertisement.Initialize(appId);
    }

    /// <summary>
    /// Nothing to subscribe: results arrive through the per-show callback.
    /// </summary>
    public override void StartListenEvents()
    {

    }

    public override void StopListenEvents()
    {

    }

    public override ADProviderType GetProviderType()
    {
        return ADProviderType.UnityAds;
    }

    public override bool IsSupportAD(ADType adType)
    {
        bool support = false;
        switch (adType)
        {
            case ADType.NormalVideoAD:
                support = true;
                break;
            case ADType.IncentivizedVideoAD:
                support = true;
                break;
        }

        return support;
    }

    public override bool IsADReady(ADType adType)
    {
        bool ready = false;
        switch (adType)
        {
            case ADType.NormalVideoAD:
                ready = Advertisement.IsReady(DEFAULT_ZONE_ID);
                break;
            case ADType.IncentivizedVideoAD:
                ready = Advertisement.IsReady(REWARDED_ZONE_ID);
                break;
        }
        return ready;
    }

    
    protected override void PlayNormalVideoAD()
    {
        CLog.Log("UnityADProvider.PlayNormalVideoAD");
        ShowOptions opts = new ShowOptions();
        opts.resultCallback = HandleShowResult;
        Advertisement.Show(DEFAULT_ZONE_ID, opts);
        // Raised immediately after Show, pausing the game before any result arrives.
        NotifyOnVideoAdPlayBegin();
    }

    protected override void PlayIncentivizedVideoAD()
    {
        CLog.Log("UnityADProvider.PlayIncentivizedVideoAD");
        ShowOptions opts = new ShowOptions();
        opts.resultCallback = HandleShowResult;
        Advertisement.Show(REWARDED_ZONE_ID, opts);
        // Same immediate begin notification as the normal video path.
        NotifyOnVideoAdPlayBegin();
    }
    #endregion

    /// <summary>
    /// Finished and skipped shows both raise the finish notification, so the game resumes whether
    /// or not the viewer watched to the end.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                CLog.Log("UnityAds Finished");
                NotifyOnVideoADPlayFinished();
                break;
            case ShowResult.Skipped:
                CLog.Log("UnityAds Skipped");
                NotifyOnVideoADPlayFinished();
                break;
            // A failed show raises the finish notification, so the pause from PlayNormalVideoAD and
            // PlayIncentivizedVideoAD is lifted here.
            case ShowResult.Failed:
                CLog.Log("UnityAds Failed");
                NotifyOnVideoADPlayFinished();
                break;
        }
    }
}
