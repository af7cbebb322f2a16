/*
 * Eager singleton, created in the static constructor, that holds the monster configuration asset.
 * LoadCfg must run before any lookup. It loads the asset, calls Prepare to initialise skeleton
 * data, then builds every character's config cache. Until then, lookups log an error and return
 * null or 0.
 */
using System;
using UnityEngine;

public class MonsterMgr
{
    const string CFG_ASSET_NAME = "monster_config";

    private static MonsterMgr s_instance;

    private MonsterConfiguration m_cfg;

    private MonsterMgr()
    {
    }

    static MonsterMgr()
    {
        s_instance = new MonsterMgr();
    }

    public static MonsterMgr Instance
    {
        get
        {
            return s_instance;
        }
    }

    public MonsterConfiguration configuration
    {
        get
        {
            return m_cfg;
        }
    }
    
    public bool LoadCfg()
    {
        var obj = ResourceMgr.Load("chaos", CFG_ASSET_NAME, typeof(MonsterConfiguration));
        // A missing asset and an asset of the wrong type are reported separately; on either
        // failure m_cfg keeps its previous value.
        if(obj == null)
        {
            CLog.LogError("Monster configuration can not be loaded.");
            return false;
        }
        var cfg = obj as MonsterConfiguration;
        if (cfg == null)
        {
            CLog.LogError("MonsterConfiguration can not be loaded: " + CFG_ASSET_NAME + "\nPlease use \"SuMonSmash/Publish Chaos\" first!");
            return false;
        }

        m_cfg = cfg;
        // Prepare runs before the caches are built, and both happen before LoadCfg reports
        // success.
        m_cfg.Prepare();
        //rebuild cfg cache
        foreach(CharacterCfgEntry cfgEntry in m_cfg.characters)
        {
            cfgEntry.BuildConfigCache();
        }

        CLog.Log("MonsterConfiguration loaded");

        return true;
    }

    /// <summary>
    /// get cfg
    /// </summary>
    /// <returns>The cfg.</returns>
    /// <param name="index">Index. index is same with sortIndex. </param>
    public CharacterCfgEntry GetCfg(int index)
    {
        if (configuration == null)
        {
            CLog.LogError("Monster Cfg not loaded yet!");
            return null;
        }

        // An out-of-range index returns null without logging.
        if (index < 0 || index >= configuration.characters.Length)
        {
            return null;
        }
        return configuration.characters[index];
    }


    public int charactersCount
    {
        get
        {
            if (configuration == null)
            {
                CLog.LogError("Monster Cfg not loaded yet!");
                // Returns 0 when nothing is loaded, so loops over the count simply do nothing.
                return 0;
            }
            return configuration.characters.Length;
        }
    }

	public CharacterCfgEntry GetCfg(string name)
	{
        if (configuration == null)
        {
            CLog.LogError("Monster Cfg not loaded yet!");
            return null;
        }

        // Linear search returning the first entry whose name matches exactly, case-sensitive; null
        // when none matches.
        foreach( CharacterCfgEntry entry in configuration.characters)
        {
            if(entry.name == name )
            {
                return entry;
            }
        }
		return null;
	}
}
