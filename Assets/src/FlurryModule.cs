/*
 * Starts a Flurry analytics session when the module manager loads this module. Awake stores the
 * singleton and registers it. OnLoad then reads the Android id from the common parameter config
 * and opens the session.
 */
using UnityEngine;
using Prime31;

public class FlurryConst {

}

public class FlurryModule : GameModule
{
    static FlurryModule m_instance;

    string m_furryId;

    public static FlurryModule Instance {
        get { return m_instance; }
    }

    void Awake()
    {
        m_instance = this;
        
        ModuleMgr.Instance.Register(m_instance);
    }

    public override void OnLoad()
    {
        CommonParamCfg cfg = ChaosModule.commonParamCfg;

        bool continueSession = false;

        m_furryId = cfg.GetString("Flurry_Android_Id");

        FlurryAnalytics.startSession(m_furryId, continueSession);
    }

    public override void OnRelease()
    {
    }
}
