// Stand-in for Prime31's AdMob plug-in: no ad is ever received; calls are logged.
using System;
using UnityEngine;

namespace Prime31
{
    public enum AdMobBanner
    {
        AdmobSmartBanner
    }

    public enum AdMobLocation
    {
        BottomCenter
    }

    public class AdMob
    {
        /// <summary>
        /// None of these events is raised in this stub, so no received or failed callback follows a
        /// request, unlike the plug-in, which raises them when an ad loads or fails.
        /// </summary>
        public static event Action receivedAdEvent;
        public static event Action<string> failedToReceiveAdEvent;
        public static event Action interstitialReceivedAdEvent;
        public static event Action<string> interstitialFailedToReceiveAdEvent;

        public static void createBanner(string iosAdUnitId, string androidAdUnitId, AdMobBanner type, AdMobLocation location)
        {
            Debug.Log("AdMob.createBanner " + type + " " + location);
        }

        public static void destroyBanner()
        {
            Debug.Log("AdMob.destroyBanner");
        }

        public static void requestInterstital(string androidAdUnitId, string iosAdUnitId)
        {
            Debug.Log("AdMob.requestInterstital");
        }

        public static bool isInterstitalReady()
        {
            Debug.Log("AdMob.isInterstitalReady: false");
            return false;
        }

        public static void displayInterstital()
        {
            Debug.Log("AdMob.displayInterstital: no ad");
        }
    }
}
