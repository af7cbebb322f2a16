/*
 * Loads the CSV table of special definitions and serves them by special id. Each row is read by
 * FileHelpers into an entry, turned into a prototype that resolves localized text, parses the
 * unlock cost and maps the effect name to an enum, then stored by id. AniformSpecial takes its
 * timings, effect and display data from these prototypes.
 */
using System.Collections.Generic;
using UnityEngine;
using FileHelpers;

public class AniformSpecialCfg : IAsset
{
    private Dictionary<int, AniformSpecialPrototype> m_specialDict = 
        new Dictionary<int, AniformSpecialPrototype>();

    #region Load

    public bool Load(string bundleName, string assetName)
    {
        m_specialDict.Clear();

        TextAsset ta = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        // A missing asset returns false with the dictionary left empty because it was cleared
        // above.
        if( ta == null ){ return false; }

        FileHelperEngine engine = new FileHelperEngine(typeof(AniformSpecialEntry));
        AniformSpecialEntry[] entries = engine.ReadString(ta.text) as AniformSpecialEntry[];
        foreach(AniformSpecialEntry entry in entries)
        {
            AniformSpecialPrototype prototype = new AniformSpecialPrototype(entry);
            int key = prototype.specialId;
            // For a duplicate id the first row is kept and each later one is logged and dropped.
            if( m_specialDict.ContainsKey(key) )
            {
                CLog.LogError(string.Format("{0}.csv has the same key: {1}", assetName, key));
                continue;                
            }
            m_specialDict[key] = prototype;
        }

        return true;
    }

    #endregion

    #region PublicProperties

    /// <summary>
    /// Counts distinct ids stored, not rows read.
    /// </summary>
    public int Count{ get{ return m_specialDict.Count; } }

    #endregion

    #region GetByXXX
  
    public AniformSpecialPrototype GetBySpecialId(int specialId)
    {
        if( !m_specialDict.ContainsKey(specialId) ){ return null; }
        return m_specialDict[specialId];
    }

    #endregion
}

/// <summary>
/// Columns follow field declaration order; the header row and blank lines are skipped, and
/// FieldNullValue reads an empty effectValue as 0.
/// </summary>
[DelimitedRecord(",")]
[IgnoreEmptyLines]
[IgnoreFirst]
public class AniformSpecialEntry
{
    // 主键 (string类型, int类型)
    public int specialId;

    // 名字和简述查询用的key (string类型, none类型)
    public string localizationKey;

    // 图标 (string类型, Texture类型)
    public string icon;

    // 解锁等级 (int类型, int类型)
    public int unlockLevel;

    // 解锁费用 (string类型, double类型)
    public string unlockCost;

    // 持续时间 (int类型, int类型)
    public int activeTime;

    // 冷却时间 (int类型, table类型)
    public int cooldownTime;

    // 效果类型 (string类型, enum类型)
    public string effectType;

    // 备注 (string类型, none类型)
    public string note;

    // 效果数值 (int类型, double类型)
    [FieldNullValue(typeof(int), "0")]
    public int effectValue;
}

/// <summary>
/// Built once per row; the localized strings are fixed at construction, so they reflect the
/// language in effect when Load ran.
/// </summary>
public class AniformSpecialPrototype
{
    private const string LOCAL_NAME_KEY_PREFIX = "Special_Name_";
    private const string LOCAL_DESC_KEY_PREFIX = "Special_Desc_";

    public int specialId; // 主键 (string类型, int类型)
    public string localizationKey; // 名字和简述查询用的key (string类型, none类型)
    public string localizedName; // string
    public string localizedDesc; // string
    public string icon; // 图标 (string类型, Texture类型)
    public int unlockLevel; // 解锁等级 (int类型, int类型)
    public double unlockCost; // 解锁费用 (string类型, double类型)
    public int activeTime; // 持续时间 (int类型, int类型)
    public int cooldownTime; // 冷却时间 (int类型, table类型)
    public AniformSpecial.EffectType effectType; // 效果类型 (string类型, enum类型)
    public int effectValue; // 效果数值 (int类型, double类型)

    public AniformSpecialPrototype(AniformSpecialEntry entry)
    {
        this.specialId = entry.specialId;
        this.localizationKey = entry.localizationKey;
        this.localizedName = GetLocalizedName(localizationKey);
        this.localizedDesc = GetLocalizedDesc(localizationKey);
        this.icon = entry.icon;
        this.unlockLevel = entry.unlockLevel;
        // The cost is text in the file and becomes a double here through
        // GameParse.DoubleFromUnitString.
        this.unlockCost = GameParse.DoubleFromUnitString(entry.unlockCost);
        this.activeTime = entry.activeTime;
        this.cooldownTime = entry.cooldownTime;
        this.effectType = StringToEnum.StringToAniformSpecialEffectType(entry.effectType);
        this.effectValue = entry.effectValue;
    }

    private static string GetLocalizedName(string shortKey)
    {
        // Example: prefix "Special_Name_" with key "Fire" looks up "Special_Name_Fire".
        string key = LOCAL_NAME_KEY_PREFIX + shortKey;
        return Localization.Localize(key);
    }

    private static string GetLocalizedDesc(string shortKey)
    {
        string key = LOCAL_DESC_KEY_PREFIX + shortKey;
        return Localization.Localize(key);
    }
}
