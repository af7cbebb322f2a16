/*
 * Unity component that stores itself as a static singleton and registers with ModuleMgr in Awake.
 * OnLoad reads the hero and skill config assets and then creates a HeroMgr that starts listening
 * to game events. OnRelease drops both configs and unsubscribes the manager. LoadFrom only parses
 * a saved dictionary into LoadedData and does not pass it to the manager. SaveTo serializes the
 * live manager instead.
 */
using System.Collections.Generic;

public class HeroModule : GameModule
{
    static HeroModule m_instance;

    HeroCfg m_heroCfg;
    HeroSkillCfg m_heroSkillCfg;
    HeroMgr m_heroMgr;
    HeroMgr.Data m_loadedData;
    bool m_canUnlockOrLevelUpHero;

    public static HeroModule Instance { get { return m_instance; } }    

    void Awake()
    {
        m_instance = this;

        ModuleMgr.Instance.Register(m_instance);
    }

    public override void OnLoad()
    {
        m_heroCfg = new HeroCfg();
        m_heroCfg.Load("chaos", "genetic_modification_cfg");

        m_heroSkillCfg = new HeroSkillCfg();
        m_heroSkillCfg.Load("chaos", "genetic_bonus_cfg");

        CreateHeroMgr();
    }

    public override void OnRelease()
    {
        m_heroCfg = null;
        m_heroSkillCfg = null;

        DeleteHeroMgr();
    }

    /// <summary>
    /// The notification is sent only when the result flips. The cached flag starts false, so the
    /// first true result is announced.
    /// </summary>
    public void CheckCanUnlockOrLevelUpHero()
    {
        if (m_heroMgr == null)
            return;

        var value = m_heroMgr.CanUnlockOrLevelUpHero();

        if (m_canUnlockOrLevelUpHero != value)
        {
            m_canUnlockOrLevelUpHero = value;

            Hero.NotifyHeroCanUnlockOrLevelUp(m_canUnlockOrLevelUpHero);
        }
    }

    /// <summary>
    /// Any previous manager is unsubscribed before it is replaced, so only one manager reacts to
    /// events. The configs must already be loaded, as OnLoad ensures.
    /// </summary>
    public void CreateHeroMgr()
    {
        if (m_heroMgr != null)
        {
            DeleteHeroMgr();
        }

        m_heroMgr = new HeroMgr(m_heroCfg, m_heroSkillCfg);
        m_heroMgr.StartListenEvents();
    }

    public void DeleteHeroMgr()
    {
        if (m_heroMgr != null)
        {
            m_heroMgr.StopListenEvents();
            m_heroMgr = null;
        }
    }

    public HeroMgr HeroMgr
    {
        get
        {
            return m_heroMgr;
        }
    }

    public HeroMgr.Data LoadedData
    {
        get
        {
            return m_loadedData;
        }
    }

    public HeroSkillCfg HeroSkillCfg
    {
        get
        {
            return m_heroSkillCfg;
        }
    }

    public double GetHeroTotalDPS()
    {
        if (m_heroMgr == null)
            return 0;

        return m_heroMgr.TotalDPS;
    }

    public void LoadFrom(Dictionary<string, object> dict)
    {
        m_loadedData = new HeroMgr.Data();
        m_loadedData.LoadFrom(dict);
    }

    /// <summary>
    /// Returns an empty dictionary when no manager exists, for example after OnRelease.
    /// </summary>
    public Dictionary<string, object> SaveTo()
    {
        var doesHeroMgrExist = m_heroMgr != null;
        if (!doesHeroMgrExist)
        {
            return new Dictionary<string, object>();
        }

        var heroMgrData = m_heroMgr.ToData();

        return heroMgrData.SaveTo();
    }
}
