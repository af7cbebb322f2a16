/*
 * Unity component that owns the special config tables, the current aniform's special manager and a
 * drone special manager, and ties them to game events. Awake publishes the singleton and registers
 * it, OnLoad loads the tables and subscribes to events, and Start polls both managers every 0.2
 * seconds. Data from LoadFrom is held until a game-driven player load builds a manager and applies
 * it, and SaveTo snapshots the current manager.
 */
using System.Collections.Generic;

public class AniformSpecialModule : GameModule
{
    private static AniformSpecialModule m_instance;
    public static AniformSpecialModule Instance{ get{ return m_instance; } }

    private AniformSpecialCfg m_specialCfg;
    private AniformOwnedSpecialCfg m_ownedSpecialCfg;
    private AniformSpecialMgr m_specialMgr;
    /// <summary>
    /// Last data from LoadFrom; null until then, in which case SetData ignores it. It is not
    /// cleared after use, so every game-driven load applies the same snapshot.
    /// </summary>
    private AniformSpecialMgr.Data m_loadedData;

    private DroneSpecialMgr m_droneSpecialMgr;

    private void Awake()
    {
        m_instance = this;
        ModuleMgr.Instance.Register(m_instance);
    }

    private void Start()
    {
        // InvokeRepeating finds these methods by name, so renaming them stops the polling without
        // a compile error.
        InvokeRepeating("UpdateSpecialMgr", 0.0f, 0.2f);
        InvokeRepeating("UpdateDroneSpecialMgr", 0.0f, 0.2f);
    }

    public override void OnLoad()
    {
        m_specialCfg = new AniformSpecialCfg();
        m_specialCfg.Load("chaos", "aniform_special_cfg");

        m_ownedSpecialCfg = new AniformOwnedSpecialCfg();
        m_ownedSpecialCfg.Load("chaos", "aniform_owned_special_cfg");

        m_droneSpecialMgr = new DroneSpecialMgr();

        StartListenEvents();
    }

    public override void OnRelease()
    {
        m_specialCfg = null;
        m_ownedSpecialCfg = null;
        
        m_specialMgr = null;
        
        m_droneSpecialMgr = null;

        StopListenEvents();
    }

    private void StartListenEvents()
    {
        PlayerStageMgr.OnPlayerLoaded += HandleOnPlayerLoaded;
        FightMgr.OnPlayerDefeated += HandleOnPlayerDefeated;
    }

    private void StopListenEvents()
    {
        PlayerStageMgr.OnPlayerLoaded -= HandleOnPlayerLoaded;
        FightMgr.OnPlayerDefeated -= HandleOnPlayerDefeated;
    }

    private void HandleOnPlayerLoaded(string monsterId, int monsterIndex, LoadType type)
    {
        if( type == LoadType.ByGame )
        {
            // Saved skill data is applied only when the player is loaded by the game itself. Other
            // load types (the evolve) keep the running skills.
            CreateSpecialMgr(monsterIndex, true);
        }
    }

    private void HandleOnPlayerDefeated(AniformType aniformType)
    {
        // Active specials end and move into cooldown, which removes their effects from BuffVars.
        if( m_specialMgr != null )
        {
            m_specialMgr.ActiveOver();
        }
        if( m_droneSpecialMgr != null )
        {
            m_droneSpecialMgr.ActiveOverImmediately();
        }
    }

    public void CreateSpecialMgr(int aniformIndex, bool useRecordDatas)
    {
        // The old manager is deleted first so its effects leave BuffVars before new specials can
        // add theirs.
        if( m_specialMgr != null )
        {
            DeleteSpecialMgr();
        }
        m_specialMgr = new AniformSpecialMgr(aniformIndex, m_specialCfg, m_ownedSpecialCfg);
        if( useRecordDatas )
        {
            // SetData must come before Init, because Init builds each state from the restored
            // flags and stamps.
            m_specialMgr.SetData(m_loadedData);
        }
        // Raised before Init so listeners hear it ahead of the idle and cooldown events that Init
        // produces.
        AniformSpecial.NotifySpecialMgrInit();
        m_specialMgr.Init();
    }

    public void DeleteSpecialMgr()
    {
        if( m_specialMgr != null )
        {
            // ActiveOver runs first because ending an active phase starts a cooldown, which
            // CooldownOver then clears, so every unlocked special ends in Idle with no effect
            // applied.
            m_specialMgr.ActiveOver();
            m_specialMgr.CooldownOver();

            m_specialMgr = null;
        }
    }

    private void UpdateSpecialMgr()
    {
        if( m_specialMgr != null )
        {
            m_specialMgr.Update();
        }
    }
    
    private void UpdateDroneSpecialMgr()
    {
        if( m_droneSpecialMgr != null )
        {
            m_droneSpecialMgr.Update();
        }
    }

    public AniformSpecialMgr SpecialMgr{ get{ return m_specialMgr; } }
    public DroneSpecialMgr DroneSpecialMgr{ get{ return m_droneSpecialMgr; } }

    public int GetCooldowningSpecialCount()
    {
        if( m_specialMgr == null ){ return 0; }
        int cooldowningCount = m_specialMgr.GetCooldowningSpecialCount();
        return cooldowningCount;
    }

    public void LoadFrom(Dictionary<string, object> dict)
    {
        // Only stores the data; it is applied the next time CreateSpecialMgr runs with
        // useRecordDatas set.
        m_loadedData = new AniformSpecialMgr.Data();
        m_loadedData.LoadFrom(dict);
    }

    public Dictionary<string, object> SaveTo()
    {
        // With no manager an empty dictionary is returned.
        if( m_specialMgr == null ){ return new Dictionary<string, object>();  }
        AniformSpecialMgr.Data data = m_specialMgr.ToData();
        return data.SaveTo();
    }
}
