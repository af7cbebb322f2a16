/*
 * Base for the per-category ad managers. A subclass supplies the ready prototypes for its
 * category; PlayAD then picks one by weighted random over the prototypes' chance values and hands
 * its ad type to the registered provider of that type. The enable flag gates both checking and
 * playing, and it is saved and restored through Data.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ADProviderMgr
{
    public class Data
    {
        public bool enable;
    }

    public bool enable = true;

    /// <summary>
    /// Providers are matched by type in registration order; if two share a type, only the first is
    /// ever used.
    /// </summary>
    List<ADProvider> m_providers = new List<ADProvider>();

    public abstract string GetName();

    protected virtual bool IsADReadyImpl()
    {
        List<ADPrototype> list = FilterReadyAds();
        LogReadyAds(list);
        if (list == null || list.Count == 0)
        {
            return false;
        }

        return true;
    }

    protected virtual void PlayADImpl()
    {
        List<ADPrototype> readyAds = FilterReadyAds();
        LogReadyAds(readyAds);
        ADPrototype proto = ChooseAd(readyAds);
        // A null pick (out-of-range index or a chance of zero or less) or an unregistered provider
        // type plays nothing.
        if (proto == null) { return; }

        ADProvider provider = GetADProvider(proto.providerType);
        if (provider == null) { return; }

        CLog.Log(string.Format("PlayAD: provider={0}, adType={1}", provider.GetProviderType(), proto.adType));
        provider.PlayAD(proto.adType);
    }

    private void LogReadyAds(List<ADPrototype> ads)
    {
        if (ads == null || ads.Count == 0)
        {
            CLog.Log("Can't find any ready ad providers for " + GetName());
            return;
        }

        foreach (ADPrototype ad in ads)
        {
            CLog.Log(string.Format("Ad is ready. provider={0}, adType={1}", ad.providerType, ad.adType));
        }
    }

    protected abstract List<ADPrototype> FilterReadyAds();



    public bool IsADReady()
    {
        if (!enable) { return false; }
        return IsADReadyImpl();
    }

    public void PlayAD()
    {
        if (!enable) { return; }

        PlayADImpl();
    }

    public void RegisterADProvider(ADProvider provider)
    {
        m_providers.Add(provider);
    }

    public ADProvider GetADProvider(ADProviderType providerType)
    {
        foreach (ADProvider provider in m_providers)
        {
            if (provider.GetProviderType() == providerType)
            {
                return provider;
            }
        }

        return null;
    }

    public List<ADProvider> GetAllADProviders()
    {
        // Returns the internal list itself, so callers iterating it see later registrations.
        return m_providers;
    }

    /// <summary>
    /// Keeps prototypes of the given type whose provider is registered and reports that type ready;
    /// unregistered or unready providers drop out silently.
    /// </summary>
    protected List<ADPrototype> FilterReadyAds(List<ADPrototype> ads, ADType adType)
    {
        List<ADPrototype> readyOnes = new List<ADPrototype>();

        foreach (ADPrototype proto in ads)
        {
            if (proto.adType != adType) { continue; }

            ADProvider provider = GetADProvider(proto.providerType);
            if (provider == null) { continue; }

            if (!provider.IsADReady(proto.adType)) { continue; }

            readyOnes.Add(proto);
        }

        return readyOnes;
    }

    protected ADPrototype ChooseAd(List<ADPrototype> ads)
    {
        // Weights follow list order: for ready chances [30, 10], index 0 is the 30 entry; an index
        // outside 0..Count-1 yields null.
        List<int> weights = new List<int>();
        for(int i = 0; i < ads.Count; ++i)
        {
            weights.Add(ads[i].chance);
        }
        int index = RandomUtil.RandomByWeight(weights);
        if(index < 0 || index >= ads.Count)
        {
            return null;
        }

        ADPrototype ret = ads[index];
        if(ret.chance <= 0)
        {
            return null;
        }
        return ret;
    }

    public void SetData(Data data)
    {
        // A null Data leaves the current enable value unchanged.
        if (data == null) { return; }

        enable = data.enable;
    }

    public Data ToData()
    {
        return new Data() { enable = enable };
    }
}
