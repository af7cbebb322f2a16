/*
 * Game module that owns the stats config and manager. Awake publishes the instance and registers
 * it with ModuleMgr. OnLoad reads the config and creates a listening StatsMgr, while OnRelease
 * stops listening and drops both. LoadFrom only parses saved data into LoadedData; nothing in this
 * class applies it to the manager. SaveTo returns an empty dictionary when no manager exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsModule : GameModule
{
    private static StatsModule m_instance;

    private StatsCfg m_statsCfg;

    private StatsMgr m_statsMgr;

    StatsMgr.Data m_loadedData;

    public StatsModule()
    {

    }

    public static StatsModule Instance
    {
        get { return m_instance; }
    }

    private void Awake()
    {
        m_instance = this;
        ModuleMgr.Instance.Register(m_instance);
    }

    public override void OnLoad()
    {
        m_statsCfg = new StatsCfg();
        // The result of Load is not checked; if loading fails, the config stays empty and the
        // manager gets no stats.
        m_statsCfg.Load("chaos", "stats_cfg");

        CreateStatsMgr();
    }

    public override void OnRelease()
    {
        m_statsCfg = null;
        DeleteStatsMgr();
    }

    private void CreateStatsMgr()
    {
        // An existing manager is unsubscribed before it is replaced, so its stats stop counting.
        if (m_statsMgr != null)
        {
            DeleteStatsMgr();
        }

        m_statsMgr = new StatsMgr(m_statsCfg);
        m_statsMgr.StartListenEvents();
    }

    private void DeleteStatsMgr()
    {
        if (m_statsMgr == null)
        {
            return;
        }

        m_statsMgr.StopListenEvents();
        m_statsMgr = null;
    }

    public StatsMgr StatsMgr
    {
        get { return m_statsMgr; }
    }

    public StatsMgr.Data LoadedData
    {
        get { return m_loadedData; }
    }

    public void LoadFrom(Dictionary<string, object> dict)
    {
        m_loadedData = new StatsMgr.Data();
        m_loadedData.LoadFrom(dict);
    }

    public Dictionary<string, object> SaveTo()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        if (m_statsMgr == null)
        {
            return dict;
        }

        StatsMgr.Data data = m_statsMgr.ToData();
        return data.SaveTo();
    }
}
