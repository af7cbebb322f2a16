/*
 * Adapts the AdMob plugin to ADProvider for interstitial and banner ads. Init reads the four unit
 * ids from the common parameter config and must run before any load or banner call, because those
 * calls pass the ids on. Once StartListenEvents has subscribed them, plugin callbacks become the
 * shared static notifications: a banner receive failure raises the banner-failed event that
 * schedules a replay, and an interstitial receive failure raises the interstitial load-failed
 * event with this provider.
 */
using UnityEngine;
using Prime31;

public class AdMobADProvider : ADProvider
{
    #region members

    private string AdMob_Android_BannerAd_Id;
    private string AdMob_Android_InterstitialAd_Id;

    private string AdMob_IOS_BannerAd_Id;
    private string AdMob_IOS_InterstitialAd_Id;

    /// <summary>
    /// Smart banner anchored at bottom center; both values are passed to every createBanner call.
    /// </summary>
    private AdMobBanner m_bannerType = AdMobBanner.AdmobSmartBanner;
    private AdMobLocation m_bannerPosition = AdMobLocation.BottomCenter;

    #endregion



    #region APIs

    public AdMobADProvider()
        : base()
    {
       
    }

    public override void Init()
    {
        CommonParamCfg cfg = ChaosModule.commonParamCfg;
        AdMob_Android_BannerAd_Id = cfg.GetString("AdMob_Android_BannerAd_Id");
        AdMob_Android_InterstitialAd_Id = cfg.GetString("AdMob_Android_InterstitialAd_Id");
        AdMob_IOS_BannerAd_Id = cfg.GetString("AdMob_IOS_BannerAd_Id");
        AdMob_IOS_InterstitialAd_Id = cfg.GetString("AdMob_IOS_InterstitialAd_Id");
    }

    public override void StartListenEvents()
    {
        AdMob.receivedAdEvent += HandleOnReceivedAdEvent;
        AdMob.failedToReceiveAdEvent += HandleOnFailedToReceiveAdEvent;
        AdMob.interstitialFailedToReceiveAdEvent += HandleOnInterstitialFailedToReceiveAdEvent;
        AdMob.interstitialReceivedAdEvent += HandleOnInterstitialReceivedAdEvent;
    }

    public override void StopListenEvents()
    {
        AdMob.receivedAdEvent -= HandleOnReceivedAdEvent;
        AdMob.failedToReceiveAdEvent -= HandleOnFailedToReceiveAdEvent;
        AdMob.interstitialFailedToReceiveAdEvent -= HandleOnInterstitialFailedToReceiveAdEvent;
        AdMob.interstitialReceivedAdEvent -= HandleOnInterstitialReceivedAdEvent;
    }

    public override ADProviderType GetProviderType()
    {
        return ADProviderType.AdMob;
    }

    public override bool IsSupportAD(ADType adType)
    {
        bool support = false;
        switch (adType)
        {
            case ADType.InterstitialAD:
                support = true;
                break;
            case ADType.BannerAD:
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
            case ADType.InterstitialAD:
                ready = AdMob.isInterstitalReady();
                break;
            case ADType.BannerAD:
                // Banners report ready without asking the plugin, so the banner manager can pick
                // AdMob whenever it is registered.
                ready = true;
                break;
        }

        return ready;
    }

    #region Interstitial

    protected override void PlayInterstitialAD()
    {
        AdMob.displayInterstital();
    }

    public override void LoadInterstitialAD()
    {
        CLog.Log("AdMobADProvider.LoadInterstitialAD()");
        // Passes the Android id first and the iOS id second.
        AdMob.requestInterstital(AdMob_Android_InterstitialAd_Id, AdMob_IOS_InterstitialAd_Id);
    }

    private void HandleOnInterstitialFailedToReceiveAdEvent(string error)
    {
        CLog.Log("AdMobADProvider.HandleOnInterstitialFailedToReceiveAdEvent error: " + error);
        NotifyOnInterstitialADLoadFailed(this);
    }

    /// <summary>
    /// Success only logs; readiness is read from the plugin in IsADReady rather than tracked here.
    /// </summary>
    private void HandleOnInterstitialReceivedAdEvent()
    {
        CLog.Log("AdMobADProvider.HandleOnInterstitialReceivedAdEvent");
    }

    #endregion

    #region BannerAd

    protected override void PlayBannerAD()
    {
        // Here the iOS id comes first and the Android id second, the reverse of the interstitial
        // request; keep each call's order when editing.
        AdMob.createBanner(AdMob_IOS_BannerAd_Id, AdMob_Android_BannerAd_Id, m_bannerType, m_bannerPosition);
    }

    public override void StopBannerAD()
    {
        // Removes the banner; BannerADProviderMgr.StopAD calls this on every registered provider.
        AdMob.destroyBanner();
    }

    private void HandleOnReceivedAdEvent()
    {
        CLog.Log("AdMob receivedAdEvent");
    }

    private void HandleOnFailedToReceiveAdEvent(string error)
    {
        CLog.Log("AdMob failedToReceiveAdEvent. error: " + error);
        NotifyOnBannerADPlayFailed();
    }
    #endregion

    #endregion
}
