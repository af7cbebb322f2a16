// Stand-in for the AdColony SDK: no video is ever available; calls are logged.
using UnityEngine;

public class AdColony
{
    public delegate void VideoStartedDelegate();
    public delegate void VideoFinishedDelegate(bool adShown);

    public static VideoStartedDelegate OnVideoStarted;
    public static VideoFinishedDelegate OnVideoFinished;

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        Debug.Log("AdColony.Configure " + appId + " zones " + string.Join(",", zoneIds));
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        Debug.Log("AdColony.IsVideoAvailable " + zoneId + ": false");
        return false;
    }

    public static bool IsV4VCAvailable(string zoneId)
    {
        Debug.Log("AdColony.IsV4VCAvailable " + zoneId + ": false");
        return false;
    }

    /// <summary>
    /// Never shows a video or calls OnVideoFinished, unlike the SDK, which does both for a ready
    /// ad.
    /// </summary>
    public static bool ShowVideoAd(string zoneId)
    {
        Debug.Log("AdColony.ShowVideoAd " + zoneId + ": no video");
        return false;
    }

    public static bool ShowV4VC(bool popupPrompt, string zoneId)
    {
        Debug.Log("AdColony.ShowV4VC " + zoneId + ": no video");
        return false;
    }
}
