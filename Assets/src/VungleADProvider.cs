/*
 * Adapts Vungle to ADProvider for normal and incentivized video. Init passes the Android and iOS
 * app ids from the common parameter config to the SDK. The start and finish callbacks, subscribed
 * in StartListenEvents, become the shared video begin and finish notifications that pause and
 * resume the game.
 */
using UnityEngine;

public class VungleADProvider : ADProvider
{
    #region members

    #endregion


    #region APIs

    public VungleADProvider()
        : base()
    {
       
    }

    public override void Init()
    {
        CommonParamCfg cfg = ChaosModule.commonParamCfg;
        string android_appId = cfg.GetString("Vungle_Android_AppId");
        string ios_appId = cfg.GetString("Vungle_IOS_AppId");
        Vungle.init(android_appId, ios_appId);
    }

    public override void StartListenEvents()
    {
        Vungle.onAdStartedEvent += HandleOnAdStartedEvent;
        Vungle.onAdFinishedEvent += HandleOnAdFinishedEvent;
    }

    public override void StopListenEvents()
    {
        Vungle.onAdStartedEvent -= HandleOnAdStartedEvent;
        Vungle.onAdFinishedEvent -= HandleOnAdFinishedEvent;
    }

    public override ADProviderType GetProviderType()
    {
        return ADProviderType.Vungle;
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
                // Both ad types use the same availability check, so one available ad makes normal
                // and incentivized entries ready together.
                ready = Vungle.isAdvertAvailable();
                break;
            case ADType.IncentivizedVideoAD:
                ready = Vungle.isAdvertAvailable();
                break;
        }

        return ready;
    }

    protected override void PlayNormalVideoAD()
    {
        const int orientation = 6;

        CLog.Log("VungleADProvider.PlayNormalVideoAD");
        // The first argument is false here and true in the incentivized path; it is the only
        // difference between the two calls.
        Vungle.playAd(false, string.Empty, orientation);
    }

    protected override void PlayIncentivizedVideoAD()
    {
        const int orientation = 6;

        CLog.Log("VungleADProvider.PlayIncentivizedVideoAD");
        Vungle.playAd(true, string.Empty, orientation);
    }

    private void HandleOnAdStartedEvent()
    {
        NotifyOnVideoAdPlayBegin();
    }

    private void HandleOnAdFinishedEvent(AdFinishedEventArgs args)
    {
        // The event arguments are not inspected; every finish resumes the game.
        NotifyOnVideoADPlayFinished();
    }

    #endregion
}
