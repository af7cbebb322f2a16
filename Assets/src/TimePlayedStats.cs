/*
 * Measures seconds played in the current session with the realtime clock. Timing starts on
 * GameCore.onGameStart, and time spent with the application paused is subtracted. Once a second,
 * onTimeUpdate receives the session total.
 */
using System;
using UnityEngine;

public class TimePlayedStats : MonoBehaviour
{
    public static event Action<float> onTimeUpdate;

    private bool m_hasBegin;
    private float m_gameStartTime;

    private float m_beginPausedTime;
    private float m_totalPausedTime;

    public TimePlayedStats()
    {

    }

    private void Start()
    {
        GameCore.onGameStart += HandleonGameStart;
        // Runs every second from the start, but UpdateTime does nothing until the game has
        // started.
        InvokeRepeating("UpdateTime", 0, 1);
    }

    private void OnDestroy()
    {
        GameCore.onGameStart -= HandleonGameStart;
    }

    private void OnApplicationPause(bool paused)
    {
        // Pauses before the game starts are not recorded.
        if (!m_hasBegin)
        {
            return;
        }

        if (paused)
        {
            m_beginPausedTime = Time.realtimeSinceStartup;
        }
        else
        {
            float pausedTime = Time.realtimeSinceStartup - m_beginPausedTime;
            if (pausedTime > 0)
            {
                m_totalPausedTime += pausedTime;
            }
        }
    }

    private void HandleonGameStart()
    {
        m_hasBegin = true;
        m_gameStartTime = Time.realtimeSinceStartup;
    }

    private void UpdateTime()
    {
        if (!m_hasBegin)
        {
            return;
        }

        // For example, a start at 10 s, a current time of 130 s and 20 s paused in total give 100
        // s played.
        float playedTime = Time.realtimeSinceStartup - m_gameStartTime - m_totalPausedTime;

        if (onTimeUpdate != null)
        {
            onTimeUpdate(playedTime);
        }
    }
}
