// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ad is ever ready; Show reports Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Initialize(string appId) { Debug.Log("Advertisement.Initialize " + appId); }

        /// <summary>
        /// Always false here, while Unity Ads reports whether the placement has loaded.
        /// </summary>
        public static bool IsReady(string placementId) { return false; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement.Show " + placementId + ": no ad (Failed)");
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(ShowResult.Failed);
        }
    }
}
