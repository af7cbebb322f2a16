/*
 * Video manager: one weighted pick covers both normal and incentivized video entries from the
 * shared ad config.
 */
using UnityEngine;
using System.Collections.Generic;

public class VideoADProviderMgr : ADProviderMgr
{
    ADCfg m_adCfg;

    public VideoADProviderMgr(ADCfg adCfg)
        : base()
    {
        m_adCfg = adCfg;
    }

    public override string GetName()
    {
        return "VideoADProviderMgr";
    }

    protected override List<ADPrototype> FilterReadyAds()
    {
        List<ADPrototype> allAds = m_adCfg.GetAllAds();
        List<ADPrototype> readyNormalAds = FilterReadyAds(allAds, ADType.NormalVideoAD);
        List<ADPrototype> readyIncentivizedAds = FilterReadyAds(allAds, ADType.IncentivizedVideoAD);

        List<ADPrototype> readyOnes = new List<ADPrototype>();
        // Normal entries come first, so a ready normal entry with chance 30 and an incentivized
        // one with chance 10 become weights [30, 10] in that order.
        readyOnes.AddRange(readyNormalAds);
        readyOnes.AddRange(readyIncentivizedAds);

        return readyOnes;
    }
}
