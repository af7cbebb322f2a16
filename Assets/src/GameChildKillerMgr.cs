using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the GameChildKillers and runs each one when its input key goes down. Made on first use.
/// </summary>
public class GameChildKillerMgr : MonoBehaviour
{
    private static GameChildKillerMgr s_instance;

    public static GameChildKillerMgr Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("GameChildKillerMgr");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<GameChildKillerMgr>();
            }
            return s_instance;
        }
    }

    private List<GameChildKiller> m_killers = new List<GameChildKiller>();

    public void Regist(GameChildKiller killer)
    {
        if (!m_killers.Contains(killer))
            m_killers.Add(killer);
    }

    void Update()
    {
        // Destroyed killers are dropped.
        m_killers.RemoveAll(killer => killer == null);
        foreach (GameChildKiller killer in m_killers.ToArray())
        {
            if (!string.IsNullOrEmpty(killer.key) && Input.GetKeyDown(killer.key))
                killer.Kill();
        }
    }
}
