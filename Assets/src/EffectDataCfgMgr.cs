using System.Collections.Generic;
using FileHelpers;
using UnityEngine;

/// <summary>
/// One row of an effect data table (the plain form of an EffectDataCfg prefab).
/// </summary>
[DelimitedRecord(",")]
[IgnoreFirst]
[IgnoreEmptyLines]
public class EffectDataEntry
{
    public string name;
    public SkeletonAnchorPosition position;
    public EffectPlayType playType;
    public float duration;
    public int count;
    public bool isFollow;
}

/// <summary>
/// The effect data tables (EffectDataCfg) by aniform index; -1 is the shared set.
/// </summary>
public class EffectDataCfgMgr
{
    private static EffectDataCfgMgr s_instance = new EffectDataCfgMgr();

    private Dictionary<int, EffectDataCfg> m_cfgs = new Dictionary<int, EffectDataCfg>();

    public static EffectDataCfgMgr Instance
    {
        get { return s_instance; }
    }

    public int Count
    {
        get { return m_cfgs.Count; }
    }

    /// <summary>
    /// Builds the EffectDataCfg object from its table; null when the table is missing.
    /// </summary>
    public static EffectDataCfg Load(string bundleName, string assetName)
    {
        TextAsset text = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (text == null)
        {
            return null;
        }

        FileHelperEngine engine = new FileHelperEngine(typeof(EffectDataEntry));
        EffectDataEntry[] entries = engine.ReadString(text.text) as EffectDataEntry[];

        GameObject cfgObj = new GameObject(assetName);
        EffectDataCfg cfg = cfgObj.AddComponent<EffectDataCfg>();
        cfg.m_datas = new EffectData[entries.Length];
        for (int i = 0; i < entries.Length; i++)
        {
            EffectDataEntry entry = entries[i];
            EffectData data = new EffectData();
            data.name = entry.name;
            data.position = entry.position;
            data.playType = entry.playType;
            data.duration = entry.duration;
            data.count = entry.count;
            data.isFollow = entry.isFollow;
            // The effect prefab is art: a blank object under the config stands in for it.
            data.prefab = new GameObject(entry.name);
            data.prefab.transform.parent = cfgObj.transform;
            cfg.m_datas[i] = data;
        }
        cfg.Prepare();

        return cfg;
    }

    /// <summary>
    /// A later table for the same aniform replaces the earlier one.
    /// </summary>
    public void Add(int aniformIndex, EffectDataCfg cfg)
    {
        m_cfgs[aniformIndex] = cfg;
    }

    /// <summary>
    /// Null when the aniform has no table or its table has no effect of that name.
    /// </summary>
    public EffectData GetData(int aniformIndex, string fxName)
    {
        EffectDataCfg cfg;
        if (!m_cfgs.TryGetValue(aniformIndex, out cfg))
        {
            return null;
        }
        return cfg.GetData(fxName);
    }
}
