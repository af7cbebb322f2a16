/*
 * Loads hero prototypes from a text asset parsed by FileHelpers into HeroEntry records, wrapping
 * each in a HeroPrototype. The list is cleared first, so a missing asset leaves it empty and
 * returns false, and a repeat load replaces rather than appends.
 */
using System.Collections.Generic;
using FileHelpers;
using CYRERIO;
using System.Xml.Serialization;
using UnityEngine;

public class HeroCfg : IAsset
{
    List<HeroPrototype> m_heroList = new List<HeroPrototype>();

    public bool Load(string bundleName, string assetName)
    {
        m_heroList.Clear();

        var asset = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;

        if (asset == null) return false;

        var engine = new FileHelperEngine(typeof(HeroEntry));
        var array = engine.ReadString(asset.text) as HeroEntry[];

        foreach (var heroEntry in array)
        {
            var heroPrototype = new HeroPrototype(heroEntry);
            m_heroList.Add(heroPrototype);
        }

        return true;
    }

    public int Count {
        get { return m_heroList.Count; }
    }

    public HeroPrototype GetByIndex(int index)
    {
        // An out-of-range index returns null instead of throwing.
        if (index < 0 || index >= Count) return null;

        return m_heroList[index];
    }
}
