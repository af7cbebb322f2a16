// Stand-in for Prime31's Flurry Analytics plug-in: every call is logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public class FlurryAnalytics
    {
        public static void startSession(string apiKey, bool enableCrashReporting)
        {
            // No session is started and nothing reaches Flurry; only the key is logged.
            Debug.Log("FlurryAnalytics.startSession " + apiKey);
        }

        public static void logEvent(string eventName)
        {
            Debug.Log("FlurryAnalytics.logEvent " + eventName);
        }

        public static void logEvent(string eventName, Dictionary<string, string> parameters)
        {
            string text = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("FlurryAnalytics.logEvent " + eventName + " {" + text + "}");
        }
    }
}
