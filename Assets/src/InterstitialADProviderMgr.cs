/*
 * Interstitial manager: picks only InterstitialAD config entries and can preload interstitials
 * across its providers.
 */
using UnityEngine;
using System.Collections.Generic;

public class InterstitialADProviderMgr : ADProviderMgr
{
    ADCfg m_adCfg;

    public InterstitialADProviderMgr(ADCfg adCfg)
        : base()
    {
        m_adCfg = adCfg;
    }

    public override string GetName()
    {
        return "InterstitialADProviderMgr";
    }

    protected override List<ADPrototype> FilterReadyAds()
    {
        List<ADPrototype> allAds = m_adCfg.GetAllAds();
        List<ADPrototype> readyOnes = FilterReadyAds(allAds, ADType.InterstitialAD);

        return readyOnes;
    }

    public void LoadInterstitialAD()
    {
        if (!enable) { return; }

        List<ADProvider> providers = GetAllADProviders();
        foreach (ADProvider provider in providers)
        {
            // Requests a load only from providers that do not already hold a ready interstitial;
            // registered providers without a LoadInterstitialAD override log the base
            // not-supported error.
            if (!provider.IsADReady(ADType.InterstitialAD))
            {
                provider.LoadInterstitialAD();
            }
        }
    }
}
