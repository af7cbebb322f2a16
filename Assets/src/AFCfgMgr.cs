using System.Collections.Generic;

/// <summary>
/// The animation-effect tables (AFCfg) by aniform index; -1 is the shared set.
/// </summary>
public class AFCfgMgr
{
    private static AFCfgMgr s_instance = new AFCfgMgr();

    private Dictionary<int, AFCfg> m_cfgs = new Dictionary<int, AFCfg>();

    public static AFCfgMgr Instance
    {
        get { return s_instance; }
    }

    public int Count
    {
        get { return m_cfgs.Count; }
    }

    /// <summary>
    /// Returns null when the table is missing.
    /// </summary>
    public static AFCfg Load(string bundleName, string assetName)
    {
        AFCfg cfg = new AFCfg();
        if (!cfg.Load(bundleName, assetName))
        {
            return null;
        }
        return cfg;
    }

    /// <summary>
    /// A later table for the same aniform replaces the earlier one.
    /// </summary>
    public void Add(int aniformIndex, AFCfg cfg)
    {
        m_cfgs[aniformIndex] = cfg;
    }

    /// <summary>
    /// Null when the aniform has no table or its table has no row for the animation.
    /// </summary>
    public AFPrototype Get(int aniformIndex, string animationName)
    {
        AFCfg cfg;
        if (!m_cfgs.TryGetValue(aniformIndex, out cfg))
        {
            return null;
        }
        return cfg.GetByAnimationName(animationName);
    }
}
