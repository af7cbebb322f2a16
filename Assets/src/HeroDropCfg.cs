/*
 * Reads soft-currency drop counts per hero type from the DropCreditsCount text asset in the chaos
 * bundle into a static dictionary keyed by AniformType. Init creates the singleton and loads once;
 * later calls return the same instance. Lookups for types absent from the table yield 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FileHelpers;
using CYRERIO;
using System.Xml.Serialization;

/// <summary>
/// Rows are comma-delimited with the first line skipped and blank lines ignored; fields map in
/// declaration order.
/// </summary>
[IgnoreFirst]
[DelimitedRecord(",")]
[IgnoreEmptyLines()]
public class HeroDropEntry
{
    public string heroType;
    public int softCount;
}

public class HeroDropCfg
{
    static HeroDropCfg m_instance;
    private static Dictionary<AniformType, int> heroDropDic;

    public static HeroDropCfg Init()
    {
        if (m_instance != null) return m_instance;

        m_instance = new HeroDropCfg();

        Load();

        return m_instance;
    }

    private static void Load()
    {
        // Only a UnityException is caught and logged; other exceptions leave this method.
        try
        {
            var heroDropEngine = new FileHelperEngine(typeof(HeroDropEntry));
            var heroDropAsset = ResourceMgr.Load("chaos", "DropCreditsCount", typeof(TextAsset)) as TextAsset;
            var heroDropList = heroDropEngine.ReadString(heroDropAsset.text) as HeroDropEntry[];

            // The dictionary is created only after the asset has been read and parsed.
            heroDropDic = new Dictionary<AniformType, int>();
            foreach (var heroDrop in heroDropList)
            {
                // heroType must match an AniformType member name; for repeated types the first
                // row's count is kept.
                var aniformType = (AniformType)Enum.Parse(typeof(AniformType), heroDrop.heroType);
                if (!heroDropDic.ContainsKey(aniformType))
                {
                    heroDropDic.Add(aniformType, heroDrop.softCount);
                }
            }
        }
        catch (UnityException e)
        {
            CLog.LogWarning("Load DropCreditsCount Exception : " + e);
        }
    }

    public int GetDropSoftCountByHeroType(AniformType heroType)
    {
        if (!heroDropDic.ContainsKey(heroType))
        {
            return 0;
        }

        return heroDropDic[heroType];
    }
}
