//=============================================================
/// ChaosModule.cs
/// The combat, level and drop module
//=============================================================
using UnityEngine;

/// <summary>
/// Chaos module entrance
/// The Module For Combat
/// </summary>
public class ChaosModule : GameModule
{

    //=============================================
    // static accessor
    private static ChaosModule m_instance;

    /// <summary>
    /// Set in Awake, so it is null until a ChaosModule's Awake has run. If more than one instance
    /// exists, the last one to wake wins.
    /// </summary>
    public static ChaosModule Instance
    {
        get { return ChaosModule.m_instance; }
    }

    //=============================================
    // Data tables

    public StringArrayFile uiLevelTagsCfg;
    /// <summary>
    /// These are instance fields, unlike the static tables below, so they are reached through
    /// Instance rather than through the class.
    /// </summary>
    public IntStringFile faceCfg;

    ////// Chaos Module
    public static AniformCfg monstersCfg;   // monster config
    /// <summary>
    /// These static tables are filled only by OnLoad and stay null until it runs. Formular reads
    /// several of them directly, so formulas called earlier would fail on a null reference.
    /// </summary>
    public static PlayerMonsterSelectCfg playerMonsterSelectCfg;
    public static SequenceCfg autoSequenceCfg;  // Monster appearance sequence config
    public static SequenceCfg tapSequenceCfg;   // Monster appearance sequence config
    public static CommonParamCfg commonParamCfg; // Monster formula parameter

    public static CameraPathCfg cameraPathCfg; // Camera path config
    public static DroneCfg droneCfg;           // Drone config
    
    public static HighValueTargetCfg highValueTargetCfg; // HVT Config

    public static LotteryCfg lotterCfg;         // Lottery Config

    //小关卡的时长和场景配置
    public static StageCfg stageCfg;

    //怪物Hp的配置
    public static EnemyHpCfg enemyHpCfg;

    /// <summary>
    /// Publishes the singleton before registering with ModuleMgr, so Instance is already set by the
    /// time the manager holds the module.
    /// </summary>
    void Awake()
    {
        ChaosModule.m_instance = this;
        ModuleMgr.Instance.Register(this);
    }

    void Start()
    {
    }

    /////////////////////////////////////////////////////
    public override void OnLoad()
    {
        // Each table is created and then loaded from the chaos group under its own name. None of
        // them reads another here, so the order of these pairs can change freely.
        ChaosModule.monstersCfg = new AniformCfg();
        ChaosModule.monstersCfg.Load("chaos", "aniform_cfg");
        
        ChaosModule.playerMonsterSelectCfg = new PlayerMonsterSelectCfg();
        ChaosModule.playerMonsterSelectCfg.Load("chaos", "player_aniform_select");

        ChaosModule.autoSequenceCfg = new SequenceCfg();
        ChaosModule.autoSequenceCfg.Load("chaos", "auto_sequence");

        ChaosModule.tapSequenceCfg = new SequenceCfg();
        ChaosModule.tapSequenceCfg.Load("chaos", "tap_sequence");

        ChaosModule.commonParamCfg = new CommonParamCfg();
        ChaosModule.commonParamCfg.Load("chaos", "common_params");

        ChaosModule.cameraPathCfg = new CameraPathCfg();
        ChaosModule.cameraPathCfg.Load("chaos", "camerapath_cfg");

        ChaosModule.droneCfg = new DroneCfg();
        ChaosModule.droneCfg.Load("chaos", "drone_cfg");

        ChaosModule.highValueTargetCfg = new HighValueTargetCfg();
        ChaosModule.highValueTargetCfg.Load("chaos", "high_value_target");

        ChaosModule.lotterCfg = new LotteryCfg();
        ChaosModule.lotterCfg.Load("chaos", "lottery_cfg");

        ChaosModule.stageCfg = new StageCfg();
        ChaosModule.stageCfg.Load("chaos", "stage_cfg");

        ChaosModule.enemyHpCfg = new EnemyHpCfg();
        ChaosModule.enemyHpCfg.Load("chaos", "enemy_hp_cfg");
    }

    /// <summary>
    /// Only logs a message; the static tables are not cleared and stay loaded.
    /// </summary>
    public override void OnRelease()
    {
        Debug.Log("ChaosModule.OnRelease()");
    }

    public override int GetOnUpdateOrder()
    {
        // Fixed update order value reported to the module framework.
        const int Order = 1000;
        return Order;
    }

    /// <summary>
    /// Looks up the arena for a stage in stageCfg and returns its name. OnLoad must have run first,
    /// and the lookup result is dereferenced without a check.
    /// </summary>
    public static string GetArenaName(int stage)
    {
        string arenaName = stageCfg.GetArenaByStage(stage).arenaName;
        return arenaName;
    }
}
