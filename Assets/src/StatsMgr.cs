/*
 * Owns one Stats per configured prototype and fans out listening and saving to them. Data is the
 * save form: stat ids and values kept as two parallel lists plus the shared data, read from and
 * written to a dictionary. SetData matches saved entries to stats by id, so entry order doesn't
 * matter. Unknown ids are logged and skipped, and stats with no saved entry keep their starting
 * values. The static shared data is applied once after all entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StatsMgr
{
    public class Data
    {
        public List<Stats.Data> statsDatas = new List<Stats.Data>();
        public Stats.SharedData sharedData = new Stats.SharedData();

        public Data()
        {

        }

        /// <summary>
        /// The two lists are paired by position, and the loop runs over the id list's count, so the
        /// value list must be at least as long.
        /// </summary>
        public void LoadFrom(Dictionary<string, object> dict)
        {
            statsDatas.Clear();

            List<object> statsIdList = JSONUtil.GetListFromDict(dict, "statsId");
            List<object> curValueList = JSONUtil.GetListFromDict(dict, "curValue");

            int statsCount = JSONUtil.GetCount(statsIdList);
            for (int i = 0; i < statsCount; i++)
            {
                Stats.Data statsData = new Stats.Data();
                statsData.statsId = JSONUtil.ObjectToInt(statsIdList[i]);
                statsData.curValue = JSONUtil.ObjectToDouble(curValueList[i]);
                statsDatas.Add(statsData);
            }

            Dictionary<string, object> sharedDataDict = JSONUtil.GetDictFromDict(dict, "sharedData");
            sharedData.LoadFrom(sharedDataDict);
        }

        /// <summary>
        /// Writes parallel lists under the keys LoadFrom reads. For example, stat 3 = 10 and stat 7
        /// = 2 save as statsId [3,7] and curValue [10,2].
        /// </summary>
        public Dictionary<string, object> SaveTo()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            List<object> statsIdList = new List<object>();
            List<object> curValueList = new List<object>();

            int statsCount = statsDatas.Count;
            for (int i = 0; i < statsCount; i++)
            {
                Stats.Data statsData = statsDatas[i];
                statsIdList.Add(statsData.statsId);
                curValueList.Add(statsData.curValue);
            }

            dict["statsId"] = statsIdList;
            dict["curValue"] = curValueList;
            dict["sharedData"] = sharedData.SaveTo();

            return dict;
        }
    }

    private List<Stats> m_allStats = new List<Stats>();

    /// <summary>
    /// Creates stats from index 0 up to Count-1, so m_allStats follows the config's file order.
    /// None of them listen until StartListenEvents is called.
    /// </summary>
    public StatsMgr(StatsCfg statsCfg)
    {
        int count = statsCfg.Count;
        for (int i = 0; i < count; i++)
        {
            StatsPrototype prototype = statsCfg.GetByIndex(i);
            Stats stats = new Stats(prototype);
            m_allStats.Add(stats);
        }
    }

    public int Count { get { return m_allStats.Count; } }

    public Stats GetByIndex(int index)
    {
        if (!IsValidIndex(index))
        {
            return null;
        }

        return m_allStats[index];
    }

    public bool IsValidIndex(int index)
    {
        if (index < 0 || index >= this.Count)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Linear search returning the first match or null; ids are unique because StatsCfg drops
    /// duplicates.
    /// </summary>
    public Stats GetById(int statsId)
    {
        foreach (var stats in m_allStats)
        {
            if (stats.StatsId == statsId)
            {
                return stats;
            }
        }

        return null;
    }

    public void StartListenEvents()
    {
        foreach (var stats in m_allStats)
        {
            stats.StartListenEvents();
        }
    }

    public void StopListenEvents()
    {
        foreach (var stats in m_allStats)
        {
            stats.StopListenEvents();
        }
    }

    /// <summary>
    /// Returns the internal list itself, so changing it changes the manager's stats.
    /// </summary>
    public List<Stats> GetAllStats()
    {
        return m_allStats;
    }

    public void SetData(Data data)
    {
        if (data == null)
        {
            return;
        }

        int count = data.statsDatas.Count;
        for (int i = 0; i < count; i++)
        {
            Stats.Data statsData = data.statsDatas[i];
            int key = statsData.statsId;
            Stats stats = GetById(key);
            if (stats == null)
            {
                CLog.LogError(string.Format("Can't find stats {0} in StatsMgr", key));
                continue;
            }

            stats.SetData(statsData);
        }

        // Applied once here because the shared data is static across all Stats.
        Stats.SetSharedData(data.sharedData);
    }

    /// <summary>
    /// Saves every stat in m_allStats order, including ones that never changed.
    /// </summary>
    public Data ToData()
    {
        Data data = new Data();

        foreach (var stats in m_allStats)
        {
            Stats.Data statsData = stats.ToData();
            data.statsDatas.Add(statsData);
        }

        data.sharedData = Stats.ToSharedData();

        return data;
    }
}
