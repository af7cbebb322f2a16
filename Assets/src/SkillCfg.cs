using System.Collections.Generic;
using UnityEngine;
using FileHelpers;

/// <summary>
/// The skilltree_cfg table: one row per node of every category, keyed by category and node id. A
/// repeated key keeps the first row.
/// </summary>
public class SkillCfg : IAsset
{
    private Dictionary<Skill.Category, Dictionary<int, SkillPrototype>> m_skillDict =
        new Dictionary<Skill.Category, Dictionary<int, SkillPrototype>>();

    public bool Load(string bundleName, string assetName)
    {
        m_skillDict.Clear();

        TextAsset ta = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (ta == null)
            return false;

        FileHelperEngine engine = new FileHelperEngine(typeof(SkillEntry));
        SkillEntry[] entries = engine.ReadString(ta.text) as SkillEntry[];
        foreach (SkillEntry entry in entries)
        {
            SkillPrototype prototype = new SkillPrototype(entry);
            if (!m_skillDict.ContainsKey(prototype.category))
                m_skillDict[prototype.category] = new Dictionary<int, SkillPrototype>();

            var nodes = m_skillDict[prototype.category];
            if (nodes.ContainsKey(prototype.nodeId))
            {
                CLog.LogError(string.Format("{0}.csv has the same key: {1} {2}", assetName, prototype.category, prototype.nodeId));
                continue;
            }
            nodes[prototype.nodeId] = prototype;
        }

        return true;
    }

    /// <summary>
    /// An unknown category or node id returns null.
    /// </summary>
    public SkillPrototype GetById(Skill.Category category, int nodeId)
    {
        if (!m_skillDict.ContainsKey(category))
            return null;

        var nodes = m_skillDict[category];
        if (!nodes.ContainsKey(nodeId))
            return null;
        return nodes[nodeId];
    }
}

[DelimitedRecord(",")]
[IgnoreEmptyLines]
[IgnoreFirst]
public class SkillEntry
{
    public string category;
    public int nodeId;
    public string localizationKey;
    public string icon;
    public int maxLevel;
    public string effectType;
    // The hero (genetic) id or special id of an effect on one hero or special, else 0.
    [FieldNullValue(typeof(int), "0")]
    public int targetId;
    public string note;
    // Effect value at a level: Formular.CalculateSkillVFormula.
    public string vFormula;
    [FieldNullValue(typeof(float), "0")]
    public float vA;
    [FieldNullValue(typeof(float), "0")]
    public float vB;
    [FieldNullValue(typeof(float), "0")]
    public float vC;
    // Chips to buy a level: Formular.CalculateSkillCFormula.
    public string cFormula;
    [FieldNullValue(typeof(float), "0")]
    public float pA;
    [FieldNullValue(typeof(float), "0")]
    public float pB;
    [FieldNullValue(typeof(float), "0")]
    public float pC;
}
