using System.Collections.Generic;
using UnityEngine;
using FileHelpers;

/// <summary>
/// The evolve table, keyed by itemId: row n is the evolve from evolve level n to n+1. Calling Load
/// again clears and rebuilds the table, and a duplicate id keeps the first row.
/// </summary>
public class EvloveCfg : IAsset
{
    private Dictionary<int, EvlovePrototype> m_evloveDict = new Dictionary<int, EvlovePrototype>();

    #region Load

    public bool Load(string bundleName, string assetName)
    {
        m_evloveDict.Clear();

        TextAsset ta = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if( ta == null ){ return false; }

        FileHelperEngine engine = new FileHelperEngine(typeof(EvloveEntry));
        EvloveEntry[] entries = engine.ReadString(ta.text) as EvloveEntry[];
        foreach(EvloveEntry entry in entries)
        {
            EvlovePrototype prototype = new EvlovePrototype(entry);
            int key = prototype.itemId;
            if( m_evloveDict.ContainsKey(key) )
            {
                CLog.LogError(string.Format("{0}.csv has the same key: {1}", assetName, key));
                continue;
            }
            m_evloveDict[key] = prototype;
        }

        return true;
    }

    #endregion

    #region GetByXXX

    public ICollection<EvlovePrototype> Prototypes{ get{ return m_evloveDict.Values; } }

    public EvlovePrototype GetByItemId(int itemId)
    {
        // An unknown id returns null.
        if( !m_evloveDict.ContainsKey(itemId) ){ return null; }
        return m_evloveDict[itemId];
    }

    #endregion
}

[DelimitedRecord(",")]
[IgnoreEmptyLines]
[IgnoreFirst]
public class EvloveEntry
{
    // the evolve from evolve level itemId to itemId+1
    public int itemId;

    // index of the aniform's special whose unlock is this evolve (its level and price)
    public int specialIndex;

    // Evolve_AllDPSDamage, in percent
    public double effectValue;

    // seconds
    public int effectTime;
}
