/*
 * Loads stat definitions from a comma-separated text asset into prototypes. Each prototype is
 * stored both by id for lookup and in file order for indexed access. Load clears both collections
 * first and returns false if the asset can't be loaded. A row whose id has already appeared is
 * logged and skipped, so the first row wins and the list and dictionary always hold the same
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;
using FileHelpers;

public class StatsCfg : IAsset
{
    private Dictionary<int, StatsPrototype> m_statsDict = new Dictionary<int, StatsPrototype>();
    private List<StatsPrototype> m_statsList = new List<StatsPrototype>();

    public StatsCfg()
    {

    }

    public bool Load(string bundleName, string assetName)
    {
        m_statsDict.Clear();
        m_statsList.Clear();

        TextAsset textAsset = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (textAsset == null)
        {
            return false;
        }

        // StatsEntry's attributes make the engine skip the header row and blank lines.
        var engine = new FileHelperEngine(typeof(StatsEntry));
        StatsEntry[] entries = engine.ReadString(textAsset.text) as StatsEntry[];
        foreach (var entry in entries)
        {
            StatsPrototype prototype = new StatsPrototype(entry);
            int key = prototype.statsId;
            if (m_statsDict.ContainsKey(key))
            {
                CLog.LogWarning(string.Format("Exist same key in {0}.csv. mission id: {1}", assetName, key));
                continue;
            }

            m_statsDict.Add(key, prototype);
            m_statsList.Add(prototype);
        }

        return true;
    }

    public int Count { get { return m_statsDict.Count; } }

    public StatsPrototype GetById(int statsId)
    {
        int key = statsId;
        if (!m_statsDict.ContainsKey(key))
        {
            return null;
        }

        return m_statsDict[key];
    }

    /// <summary>
    /// Indices follow file order, counting only rows that were kept.
    /// </summary>
    public StatsPrototype GetByIndex(int index)
    {
        if (index < 0 || index >= this.Count)
        {
            return null;
        }

        return m_statsList[index];
    }

}
