// Stand-in for the Vungle plug-in: no ad is ever available; calls are logged.
using System;
using UnityEngine;

public class Vungle
{
    /// <summary>
    /// Neither event is raised here, since playAd shows no ad.
    /// </summary>
    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string androidAppId, string iosAppId)
    {
        Debug.Log("Vungle.init " + androidAppId);
    }

    public static bool isAdvertAvailable()
    {
        Debug.Log("Vungle.isAdvertAvailable: false");
        return false;
    }

    public static void playAd(bool incentivized, string user, int orientation)
    {
        Debug.Log("Vungle.playAd incentivized=" + incentivized + ": no ad");
    }
}

public class AdFinishedEventArgs
{
}
