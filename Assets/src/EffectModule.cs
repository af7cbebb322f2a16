/// <summary>
/// The game's effect module: owns the game's FXDNS and runs the start's Load_FX and Load_SFX steps.
/// </summary>
public class EffectModule : GameModule
{
    const string FX_CFG_ASSET_NAME = "aniform_fx_cfg";
    const string SFX_CFG_ASSET_NAME = "aniform_sfx_cfg";
    const string BEHIT_SOUND_ASSET_NAME = "SFX/behit_sound_cfg";

    static EffectModule s_instance;
    public static EffectModule Instance { get { return s_instance; } }

    public FXDNS fxDNS;

    private void Awake()
    {
        s_instance = this;
        ModuleMgr.Instance.Register(this);
    }

    public override void OnLoad()
    {
        fxDNS = new FXDNS();
    }

    public override void OnRelease()
    {
        fxDNS = null;
    }

    /// <summary>
    /// Load_FX: the skeletons, effect data and animation-effect tables of every aniform.
    /// </summary>
    public void LoadFX()
    {
        AniformFXCfg cfg = new AniformFXCfg();
        cfg.Load("chaos", FX_CFG_ASSET_NAME);
        FXLoader.LoadFX(cfg);
        CLog.Log(string.Format("Load_FX: {0} rows: {1} skeletons, {2} effect tables, {3} animation-effect tables",
            cfg.Count, SkeletonDataMgr.Instance.Count, EffectDataCfgMgr.Instance.Count, AFCfgMgr.Instance.Count));
    }

    /// <summary>
    /// Load_SFX: the sound tables of every aniform and the be-hit sounds.
    /// </summary>
    public void LoadSFX()
    {
        AniformSFXCfg cfg = new AniformSFXCfg();
        cfg.Load("chaos", SFX_CFG_ASSET_NAME);
        PlaySound.LoadSFX(cfg);
        BeHitSoundDataCfg beHitCfg = PlaySound.LoadBeHitSounds("Resources", BEHIT_SOUND_ASSET_NAME);
        if (beHitCfg == null)
        {
            CLog.LogError(string.Format("Can't find {0}.csv", BEHIT_SOUND_ASSET_NAME));
        }
        CLog.Log(string.Format("Load_SFX: {0} rows: {1} sound tables, {2} be-hit sound sets",
            cfg.Count, PlaySound.Count, beHitCfg == null ? 0 : beHitCfg.datas.Length));
    }
}
