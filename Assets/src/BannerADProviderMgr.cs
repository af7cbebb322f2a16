/*
 * Banner-ad manager: picks only BannerAD config entries, and StopAD tells each registered provider
 * to drop its banner.
 */
using UnityEngine;
using System.Collections.Generic;

public class BannerADProviderMgr : ADProviderMgr
{
    ADCfg m_adCfg;

    public BannerADProviderMgr(ADCfg adCfg)
        : base()
    {
        m_adCfg = adCfg;
    }

    public override string GetName()
    {
        return "BannerADProviderMgr";
    }

    protected override List<ADPrototype> FilterReadyAds()
    {
        List<ADPrototype> allAds = m_adCfg.GetAllAds();
        List<ADPrototype> readyOnes = FilterReadyAds(allAds, ADType.BannerAD);

        return readyOnes;
    }

    public void StopAD()
    {
        if (!enable) { return; }
        List<ADProvider> providers = GetAllADProviders();
        // Stops all providers, not just the last one played; those without an override log the
        // base not-supported error.
        foreach (ADProvider provider in providers)
        {
            provider.StopBannerAD();
        }
    }
}
