/*
 * Placeholder iAd provider: it reports no ad type as supported or ready, so the managers' ready
 * filters never choose it, and its play, load and stop hooks only log.
 */
using UnityEngine;

public class IAdADProvider : ADProvider
{
    public IAdADProvider()
        : base()
    {

    }

    public override void Init()
    {
        
    }

    public override void StartListenEvents()
    {
        
    }

    public override void StopListenEvents()
    {
        
    }

    public override ADProviderType GetProviderType()
    {
        return ADProviderType.iAd;
    }

    public override bool IsSupportAD(ADType adType)
    {
        bool support = false;
        
        return support;
    }

    public override bool IsADReady(ADType adType)
    {
        bool ready = false;
        
        return ready;
    }

    #region BannerAd

    protected override void PlayBannerAD()
    {
        CLog.Log("IAdADProvider.PlayBannerAD");
    }

    public override void StopBannerAD()
    {
        // Still reached through BannerADProviderMgr.StopAD, which calls every registered provider.
        CLog.Log("IAdADProvider.StopBannerAD");
    }

    #endregion

    #region Interstitial

    protected override void PlayInterstitialAD()
    {
        CLog.Log("IAdADProvider.PlayInterstitialAD");
    }

    public override void LoadInterstitialAD()
    {
        // Reached whenever InterstitialADProviderMgr preloads, since this provider never reports
        // an interstitial ready.
        CLog.Log("IAdADProvider.LoadInterstitialAD");
    }

    private void HandleOnInterstitalAdFailedEvent(string error)
    {
        CLog.Log("IAdADProvider.HandleOnInterstitalAdFailedEvent. error: " + error);
        NotifyOnInterstitialADLoadFailed(this);
    }

    #endregion
}
