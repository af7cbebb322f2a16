/*
 * Loads a CSV text asset into AFPrototype objects and serves them by position or by animation
 * name. Load must run first. It clears both collections, parses each row through FileHelpers into
 * an AFEntry, converts the row, and adds the result to the list and the dictionary together, so
 * both always hold the same prototypes. The list keeps row order.
 */
using System.Collections.Generic;
using UnityEngine;
using FileHelpers;

public class AFCfg : IAsset
{
    private List<AFPrototype> m_prototypeList = new List<AFPrototype>();
    private Dictionary<string, AFPrototype> m_prototypeDict = new Dictionary<string, AFPrototype>();

    public AFCfg()
    {
    }

    public bool Load(string bundleName, string assetName)
    {
        // Clearing first means a missing asset leaves the config empty rather than still holding
        // the previous load.
        m_prototypeList.Clear();
        m_prototypeDict.Clear();

        TextAsset text = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (text == null)
        {
            return false;
        }

        FileHelperEngine engine = new FileHelperEngine(typeof(AFEntry));
        AFEntry[] array = engine.ReadString(text.text) as AFEntry[];
        foreach (AFEntry entry in array)
        {
            AFPrototype proto = new AFPrototype(entry);

			string key = proto.animationName;

            // The first row with a given animation name wins; later duplicates are logged and left
            // out of both collections.
            if (m_prototypeDict.ContainsKey(key))
            {
                CLog.LogError(string.Format("{0}.csv has the same animation name: {1}", assetName, key));
                continue;
            }

            m_prototypeDict[key] = proto;
            m_prototypeList.Add(proto);
        }

        return true;
    }

    public int Count
    {
        get
        {
            return m_prototypeList.Count;
        }
    }

    public List<AFPrototype> GetAll()
    {
        // Returns the internal list itself, so changes a caller makes show up in this config.
        return m_prototypeList;
    }

    public AFPrototype GetByIndex(int index)
    {
        if (index < 0 || index >= Count)
        {
            return null;
        }
        return m_prototypeList[index];
    }

    public AFPrototype GetByAnimationName(string animationName)
    {
        if (m_prototypeDict.ContainsKey(animationName) == false)
        {
            return null;
        }
        return m_prototypeDict[animationName];
    }
}
