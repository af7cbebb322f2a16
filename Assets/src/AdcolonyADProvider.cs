/*
 * Adapts AdColony to ADProvider for normal and incentivized video. Init reads the app id and the
 * incentivized zone id from the common parameter config and configures the SDK with that one zone.
 * The SDK start and finish callbacks, subscribed in StartListenEvents, become the shared video
 * begin and finish notifications that pause and resume the game.
 */
using UnityEngine;

public class AdcolonyADProvider : ADProvider
{
    #region members

    private string m_appId;
    private string m_normalVideoAdZoneId;
    private string m_incentivizedVideoAdZoneId;
    /// <summary>
    /// Passed to AdColony.Configure as the app version string.
    /// </summary>
    private string m_appVersion = "1.1";

    #endregion


    #region APIs

    public AdcolonyADProvider()
        : base()
    {

    }

    public override void Init()
    {
        CommonParamCfg cfg = ChaosModule.commonParamCfg;
        m_appId = cfg.GetString("AdColony_Android_AppId");
        m_incentivizedVideoAdZoneId = cfg.GetString("AdColony_Android_IncentivizedAd_ZoneId");

        // Only the incentivized zone is listed in the configure call.
        string[] zoneIds = new string[] { m_incentivizedVideoAdZoneId };
        AdColony.Configure(m_appVersion, m_appId, zoneIds);
    }

    public override void StartListenEvents()
    {
        AdColony.OnVideoStarted += HandleOnVideoStarted;
        AdColony.OnVideoFinished += HandleOnVideoFinished;
    }

    public override void StopListenEvents()
    {
        AdColony.OnVideoStarted -= HandleOnVideoStarted;
        AdColony.OnVideoFinished -= HandleOnVideoFinished;
    }

    public override ADProviderType GetProviderType()
    {
        return ADProviderType.AdColony;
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
                ready = AdColony.IsVideoAvailable(m_normalVideoAdZoneId);
                break;
            case ADType.IncentivizedVideoAD:
                // Incentivized readiness uses the V4VC check on the incentivized zone.
                ready = AdColony.IsV4VCAvailable(m_incentivizedVideoAdZoneId);
                break;
        }

        return ready;
    }

    protected override void PlayNormalVideoAD()
    {
        CLog.Log("AdColonyADProvider.PlayNormalVideoAD");
        AdColony.ShowVideoAd(m_normalVideoAdZoneId);
    }

    protected override void PlayIncentivizedVideoAD()
    {
        CLog.Log("AdColonyADProvider.PlayIncentivizedVideoAD");
        // Plays the incentivized zone through ShowV4VC; the pause waits for the SDK start
        // callback.
        AdColony.ShowV4VC(false, m_incentivizedVideoAdZoneId);
    }

    private void HandleOnVideoStarted()
    {
        NotifyOnVideoAdPlayBegin();
    }

    private void HandleOnVideoFinished(bool ad_shown)
    {
        // Notifies finish whatever ad_shown says, so the game resumes even when no ad was
        // displayed.
        NotifyOnVideoADPlayFinished();
    }

    #endregion
}
