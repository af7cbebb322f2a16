/*
 * A scene module that registers itself with ModuleMgr in Awake and keeps the latest instance as a
 * static. OnLoad reads the achievement config once and builds one AchievementInfo per trigger, all
 * sharing one AchievementData. CheckAchievement passes the matching info to onAchievementsProgress
 * listeners. The list getters evaluate completion from live data at call time. ShowAchievement
 * raises onAchievementView.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchievementModule : GameModule
{
    public static Action onAchievementView;
    public delegate void onAchievementsProgressHandler(AchievementInfo info);

    public static event onAchievementsProgressHandler onAchievementsProgress;

    private AchievementCfg achievement_cfg;
    private static AchievementModule m_instance;  
    /// <summary>
    /// Keyed by trigger, so at most one achievement exists per trigger.
    /// </summary>
    public Dictionary<AchievementTrigger, AchievementInfo> achievementInfoDic = new Dictionary<AchievementTrigger, AchievementInfo>();
    private AchievementData m_achievementData = new AchievementData();

    public AchievementData achievementData
    {
        get
        {
            return m_achievementData;
        }
    }
    public static AchievementModule Instance
    {
        get
        {
            return m_instance;
        }
    }

    private void Awake()
    {
        // Instance points at whichever object woke last.
        m_instance = this;
        ModuleMgr.Instance.Register(m_instance);
    }
    
    public override void OnLoad()
    {
        // The config is created and loaded only on the first OnLoad; later calls reuse it.
        if (achievement_cfg == null)
        {
            achievement_cfg = new AchievementCfg();
            achievement_cfg.Load("chaos", "achievement_cfg");
        }

        SetAchievementData();
    }

    public override void OnRelease()
    {
    }

    public void CheckAchievement(AchievementTrigger trigger)
    {
        // A trigger with no configured achievement is ignored. A known one logs its id as a
        // warning on every call.
        if (achievementInfoDic.ContainsKey(trigger))
        {
            AchievementInfo info = achievementInfoDic[trigger];
            CLog.LogWarning("--- Achievement ID " + info.GetId);
            if(onAchievementsProgress != null)
            {
                onAchievementsProgress(info);   
            }            
        }             
    }

    private void SetAchievementData()
    {
        AchievementPrototype[] protoTypes = achievement_cfg.Getata();

        if (protoTypes == null || protoTypes.Length == 0)
        {
            return;
        }
        // Replaced on each successful build; when two rows share a trigger the first one is kept
        // and later ones are skipped.
        achievementInfoDic = new Dictionary<AchievementTrigger,AchievementInfo>();
        foreach (AchievementPrototype prototype in protoTypes)
        {
            AchievementInfo info = new AchievementInfo(prototype, m_achievementData);

            if (achievementInfoDic.ContainsKey(info.trigger))
            {
                continue;
            }
            achievementInfoDic.Add(info.trigger, info);
        }
    }

    /// <summary>
    /// Get all completed achievement.
    /// </summary>    
    public List<AchievementInfo> GetAllCompletedAchievements()
    {
        if(achievementInfoDic == null)
        {
            return null;
        }

        List<AchievementInfo> completedLList = new List<AchievementInfo>();
        foreach (KeyValuePair<AchievementTrigger, AchievementInfo> pair in achievementInfoDic)
        {
            // CheckIsCompleted recomputes progress from the shared data, so the list reflects
            // state at the moment of the call.
            if (pair.Value.CheckIsCompleted)
            {
                completedLList.Add(pair.Value);
            }
        }
        return completedLList;
    }

    public List<AchievementInfo> GetAllAchievements()
    {
        if (achievementInfoDic == null)
        {
            return null;
        }

        List<AchievementInfo> allList = new List<AchievementInfo>();
        foreach (KeyValuePair<AchievementTrigger, AchievementInfo> pair in achievementInfoDic)
        {
            // Follows dictionary enumeration order, not config row order.
            allList.Add(pair.Value);            
        }
        return allList;
    }

    public void ShowAchievement()
    {
        if (onAchievementView != null)
        {
            onAchievementView();
        }
    }
}
