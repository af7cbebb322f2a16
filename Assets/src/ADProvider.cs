/*
 * Base for ad network adapters. Subclasses report which ad types they support and have ready, and
 * override only the play, load and stop hooks they implement; the defaults log a not-supported
 * error. PlayAD dispatches an ADType to the matching hook. The static events are shared by every
 * provider, so adapters raise them through the Notify methods when their SDK reports a video start
 * or finish, a banner failure or an interstitial load failure; only the interstitial event tells
 * listeners which provider fired.
 */
using UnityEngine;
using System;

public abstract class ADProvider
{
    // Video Event
    public static event Action onVideoADPlayBegin;
    public static event Action onVideoADPlayFinished;

    // Interstitial Event
    public static event Action<ADProvider> onInterstitialADLoadFailed;

    // Banner Event
    public static event Action onBannerADPlayFailed;

    public static string GetProviderName(ADProviderType providerType)
    {
        // Returns the enum member name, e.g. ADProviderType.AdMob gives "AdMob".
        string str = providerType.ToString();
        return str;
    }

    #region VIDEO

    public abstract void Init();

    public abstract void StartListenEvents();
    public abstract void StopListenEvents();

    public abstract ADProviderType GetProviderType();

    public abstract bool IsSupportAD(ADType adType);

    public abstract bool IsADReady(ADType adType);


    protected virtual void PlayNormalVideoAD()
    {
        CLog.LogError(string.Format("{0} not support PlayNormalVideoAD", GetProviderType()));
    }

    protected virtual void PlayIncentivizedVideoAD()
    {
        CLog.LogError(string.Format("{0} not support PlayIncentivizedVideoAD", GetProviderType()));
    }

    /// <summary>
    /// Static, so adapters can call it from SDK callbacks; nothing happens when no handler is
    /// attached.
    /// </summary>
    public static void NotifyOnVideoAdPlayBegin()
    {
        if (onVideoADPlayBegin != null)
        {
            onVideoADPlayBegin();
        }
    }

    public static void NotifyOnVideoADPlayFinished()
    {
        if (onVideoADPlayFinished != null)
        {
            onVideoADPlayFinished();
        }
    }

    #endregion

    #region INTERSTITIAL

    protected virtual void PlayInterstitialAD()
    {
        CLog.LogError(string.Format("{0} not support PlayInterstitialAD", GetProviderType()));
    }

    public virtual void LoadInterstitialAD()
    {
        CLog.LogError(string.Format("{0} not support LoadInterstitialAD", GetProviderType()));
    }

    public static void NotifyOnInterstitialADLoadFailed(ADProvider provider)
    {
        if (onInterstitialADLoadFailed != null)
        {
            onInterstitialADLoadFailed(provider);
        }
    }

    #endregion

    #region BannerAd

    protected virtual void PlayBannerAD()
    {
        CLog.LogError(string.Format("{0} not support PlayBannerAD", GetProviderType()));
    }

    public virtual void StopBannerAD()
    {
        CLog.LogError(string.Format("{0} not support StopBannerAD", GetProviderType()));
    }

    public static void NotifyOnBannerADPlayFailed()
    {
        if (onBannerADPlayFailed != null)
        {
            onBannerADPlayFailed();
        }
    }

    #endregion

    public void PlayAD(ADType adType)
    {
        // Types with no case, such as Invalid from a failed config parse, fall through and play
        // nothing.
        switch (adType)
        {
            case ADType.NormalVideoAD:
                PlayNormalVideoAD();
                break;
            case ADType.IncentivizedVideoAD:
                PlayIncentivizedVideoAD();
                break;
            case ADType.InterstitialAD:
                PlayInterstitialAD();
                break;
            case ADType.BannerAD:
                PlayBannerAD();
                break;
        }
    }
}
