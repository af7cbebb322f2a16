using UnityEngine;

/// <summary>
/// The game's log: hands each message on to the engine's Debug log.
/// </summary>
public static class CLog
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(string message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
