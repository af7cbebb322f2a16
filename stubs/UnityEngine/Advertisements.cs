// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ad is ever ready; Show reports Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static bool isSupported { get { return false; } }
        public static bool isShowing { get { return false; } }
        public static bool testMode { get; set; }

        public static void Initialize(string appId) { Initialize(appId, false); }
        public static void Initialize(string appId, bool testMode)
        {
            Debug.Log("Advertisement.Initialize " + appId);
            isInitialized = true;
        }

        public static bool IsReady() { return false; }
        public static bool IsReady(string placementId) { return false; }

        public static void Show() { Show(null, null); }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement.Show " + placementId + ": no ad (Failed)");
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(ShowResult.Failed);
        }
    }
}
