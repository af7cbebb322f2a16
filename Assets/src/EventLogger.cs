/*
 * Sends analytics events to Flurry through the Prime31 plugin. The single key/value overload wraps
 * its pair in a dictionary and passes it on to the dictionary overload. A private helper writes an
 * event and its pairs to CLog instead.
 */
using System.Collections.Generic;
using System.Text;
using Prime31;

public class EventLogger
{
    public EventLogger()
    {
    }

    public static void logEvent(string eventId)
    {
        FlurryAnalytics.logEvent(eventId);
    }

    public static void logEvent(string eventId, string paramKey, string paramVal)
    {
        // Nothing is logged only when both key and value are null. A null key with a non-null
        // value still reaches Dictionary.Add, which throws ArgumentNullException.
        if (paramKey == null && paramVal == null) {
            return;
        }

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add(paramKey, paramVal);
        logEvent(eventId, parameters);
    }

    public static void logEvent(string eventId, Dictionary<string, string> parameters)
    {
        FlurryAnalytics.logEvent(eventId, parameters);
    }

    private static void LogEventInEditor(string eventId, Dictionary<string, string> parameters)
    {
        StringBuilder sb = new StringBuilder();
    
        // convert parameters to string
        foreach (KeyValuePair<string, string> pair in parameters) {
    
            // A separator goes before every pair except the first, so {a:1, b:2} becomes "a:1,
            // b:2".
            if (sb.Length > 0) { 
                sb.Append(", ");
            }
            sb.Append(string.Format("{0}:{1}", pair.Key, pair.Value));
        }
    
        CLog.Log(string.Format("Event: {0} [{1}]", eventId, sb.ToString()));
    }
}
