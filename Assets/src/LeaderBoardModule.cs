/*
 * A scene module that registers itself with ModuleMgr in Awake and exposes the latest instance.
 * OnLoad loads the leaderboard config once and maps each trigger to its info. Start subscribes to
 * FightMgr.OnStageChanged. Each stage change then flows through OnLeaderboardDataChanged to
 * onLeaderBoardDataUpdate listeners, which receive the matching info. ShowLeaderBoard raises
 * onLeaderBoardView.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeaderBoardModule : GameModule
{
    public static Action<LeaderBoardInfo> onLeaderBoardDataUpdate;
    public static Action onLeaderBoardView;

    private LeaderBoardCfg m_leaderboardCfg;
    private static LeaderBoardModule m_instance;
    public Dictionary<LeaderBoardTrigger, LeaderBoardInfo> m_leaderBoardDic = new Dictionary<LeaderBoardTrigger, LeaderBoardInfo>();


    public static LeaderBoardModule Instance
    {
        get
        {
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
        ModuleMgr.Instance.Register(m_instance);
    }
    private void Start()
    {
        // The subscription happens in Start, so stage changes raised before Start are not
        // forwarded.
        FightMgr.OnStageChanged += OnStageChanged;
    }
    public override void OnLoad()
    {
        if (m_leaderboardCfg == null)
        {
            m_leaderboardCfg = new LeaderBoardCfg();
            m_leaderboardCfg.Load("chaos", "leaderboard_cfg");            
        }

        SetLeaderBoardsInfo();
    }

    public override void OnRelease()
    {
    }

    public void SetLeaderBoardsInfo()
    {
        // Cleared first, so each call rebuilds the map from the current rows; when rows share a
        // trigger, the first one wins.
        m_leaderBoardDic.Clear();
        LeaderBoardPrototype[] protoTypes = m_leaderboardCfg.Getata();
        if (protoTypes == null || protoTypes.Length == 0)
        {
            return;
        }

        foreach (LeaderBoardPrototype prototype in protoTypes)
        {
            LeaderBoardInfo info = new LeaderBoardInfo(prototype);
            if (!m_leaderBoardDic.ContainsKey(info.eventTrigger))
            {
                m_leaderBoardDic.Add(info.eventTrigger, info);
            }
        }
    }



    public void OnLeaderboardDataChanged(LeaderBoardTrigger trigger)
    {
        // Triggers with no configured row are dropped silently, and listeners are not called.
        if (!m_leaderBoardDic.ContainsKey(trigger))
        {
            return;
        }

        if (onLeaderBoardDataUpdate != null)
        {

            onLeaderBoardDataUpdate(m_leaderBoardDic[trigger]);

        }
    }

    public List<LeaderBoardInfo> GetAllLeaderBoard()
    {
        // Returns a new list each call, so callers can change it without touching the map.
        List<LeaderBoardInfo> infoList = new List<LeaderBoardInfo>();
        foreach (KeyValuePair<LeaderBoardTrigger, LeaderBoardInfo> item in m_leaderBoardDic)
        {
            infoList.Add(item.Value);
        }       

        return infoList;
    }

    private void OnStageChanged()
    {
        OnLeaderboardDataChanged(LeaderBoardTrigger.StageChanged);
    }
    public void ShowLeaderBoard()
    {
        if (onLeaderBoardView != null)
        {
            onLeaderBoardView();
        }
    }
}
