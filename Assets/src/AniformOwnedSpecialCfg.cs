/*
 * Loads a CSV table that maps each aniform index to the list of special ids that form owns, and
 * answers lookups by that index. Load reads rows through FileHelpers into entries, turns each
 * entry into a prototype that splits its id list into integers, and stores the prototypes in a
 * dictionary keyed by index. AniformSpecialMgr reads that list to decide which specials to build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FileHelpers;

public class AniformOwnedSpecialCfg : IAsset
{
    /// <summary>
    /// Keyed by aniformIndex and rebuilt from scratch on every Load.
    /// </summary>
    private Dictionary<int, AniformOwnedSpecialPrototype> m_ownedSpecialDict = 
        new Dictionary<int, AniformOwnedSpecialPrototype>();

    #region Load

    public bool Load(string bundleName, string assetName)
    {
        m_ownedSpecialDict.Clear();

        TextAsset ta = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        // A missing asset returns false and leaves the dictionary empty because it was cleared
        // above.
        if( ta == null ){ return false; }

        FileHelperEngine engine = new FileHelperEngine(typeof(AniformOwnedSpecialEntry));
        AniformOwnedSpecialEntry[] entries = engine.ReadString(ta.text) as AniformOwnedSpecialEntry[];
        foreach(AniformOwnedSpecialEntry entry in entries)
        {
            AniformOwnedSpecialPrototype prototype = new AniformOwnedSpecialPrototype(entry);
            int key = prototype.aniformIndex;
            // For a duplicate index the first row is kept and each later one is logged and
            // dropped.
            if( m_ownedSpecialDict.ContainsKey(key) )
            {
                CLog.LogError(string.Format("{0}.csv has the same key: {1}", assetName, key));
                continue;                
            }
            m_ownedSpecialDict[key] = prototype;
        }

        return true;
    }

    #endregion

    #region GetByXXX

    public AniformOwnedSpecialPrototype GetByMonsterIndex(int monsterIndex)
    {
        if( !m_ownedSpecialDict.ContainsKey(monsterIndex) ){ return null; }
        return m_ownedSpecialDict[monsterIndex];
    }

    #endregion
}

/// <summary>
/// Commas separate fields, the header row and blank lines are skipped, so ids within one field are
/// joined by ';' instead of ','.
/// </summary>
[DelimitedRecord(",")]
[IgnoreEmptyLines]
[IgnoreFirst]
public class AniformOwnedSpecialEntry
{
    public int aniformIndex;
    public string specialIds;
}

public class AniformOwnedSpecialPrototype
{
    public int aniformIndex; // idx引用
    public int[] specialIds;
    
    public AniformOwnedSpecialPrototype(AniformOwnedSpecialEntry entry)
    {
        this.aniformIndex = entry.aniformIndex;
        this.specialIds = ParseSpecialIds(entry.specialIds);
    }

    private static int[] ParseSpecialIds(string s)
    {
        // Example: "101;102;103" gives {101, 102, 103}; the array always has one slot per piece,
        // and a piece that int.TryParse rejects is logged and leaves its slot at 0.
        string[] ss = s.Split(new char[]{ ';' });
        int[] ids = new int[ss.Length];
        for(int i=0; i<ids.Length; i++)
        {
            bool b = int.TryParse(ss[i], out ids[i]);
            if( !b ){ CLog.LogError("ParseSpecialIds error! specialIds: " + s); }
        }
        return ids;
    }
}
