using System;

/// <summary>
/// Wall-clock time since the Unix epoch (UTC), so saved times stay valid after a restart.
/// </summary>
public static class TimeUtil
{
    private static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Whole seconds since the epoch.
    /// </summary>
    public static int CurrentTimestamp
    {
        get { return GetUnixTimestamp(); }
    }

    /// <summary>
    /// Milliseconds since the epoch.
    /// </summary>
    public static double CurrentMilliseconds
    {
        get { return (DateTime.UtcNow - s_epoch).TotalMilliseconds; }
    }

    public static int GetUnixTimestamp()
    {
        return (int)(DateTime.UtcNow - s_epoch).TotalSeconds;
    }

    /// <summary>
    /// Splits seconds into {hours, minutes, seconds}; hours are not capped at 24 and a negative
    /// time counts as 0. Example: 3725 gives {1, 2, 5}.
    /// </summary>
    public static int[] ConvertTimeToHMS(int seconds)
    {
        if (seconds < 0)
            seconds = 0;

        int[] hms = new int[3];
        hms[0] = seconds / 3600;
        hms[1] = (seconds % 3600) / 60;
        hms[2] = seconds % 60;
        return hms;
    }

    /// <summary>
    /// "hh:mm:ss", e.g. 150 gives "00:02:30".
    /// </summary>
    public static string ConvertTimeToStringHMS(int seconds)
    {
        int[] hms = ConvertTimeToHMS(seconds);
        return hms[0].ToString("00") + ":" + hms[1].ToString("00") + ":" + hms[2].ToString("00");
    }
}
