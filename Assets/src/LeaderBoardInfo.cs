/*
 * Wraps one leaderboard row and parses its trigger text into LeaderBoardTrigger; the parse is
 * case-sensitive and throws on an unknown name. GetData returns the current score for that
 * trigger: the player's current stage for StageChanged, and 0 for any other trigger.
 */
using UnityEngine;
using System;

public class LeaderBoardInfo
{
    private LeaderBoardPrototype m_prototype;
    public LeaderBoardTrigger eventTrigger;

    public LeaderBoardInfo(LeaderBoardPrototype prototype)
    {
        m_prototype = prototype;
        eventTrigger = (LeaderBoardTrigger)Enum.Parse(typeof(LeaderBoardTrigger), prototype.trigger);       
    }

    public string ID
    {
        get
        {
            return m_prototype.id;
        }
    }
    /// <summary>
    /// Gets the data and return its value.
    /// </summary>
    /// <returns></returns>
    public int GetData()
    {


        switch (eventTrigger)
        {
            case LeaderBoardTrigger.StageChanged:
                return PlayerDataMgr.Instance.currentStage;                
        }
        return 0;
    }
}
