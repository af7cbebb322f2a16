using UnityEngine;

/// <summary>
/// The FX-editor mode's module (GameAdapter.isFXEditorMode): its camera, its FXDNS, and the two
/// aniforms and models the editor plays effects on, set by the editor's screen.
/// </summary>
public class FXEditorModule : GameModule
{
    static FXEditorModule s_instance;
    public static FXEditorModule Instance { get { return s_instance; } }

    public Camera camera;
    public FXDNS fxDNS;
    public FXEditorStage playerStage = new FXEditorStage();
    public FXEditorStage enemyStage = new FXEditorStage();

    public AniformInfo Player { get; set; }
    public AniformInfo Enemy { get; set; }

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
}
