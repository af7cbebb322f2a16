// Placeholder until issue 12: the FX-editor mode's module (its camera, fighters and stages).
using System;
using UnityEngine;

public class FXEditorModule : GameModule
{
    public static FXEditorModule Instance { get; private set; }

    public Camera camera;
    public FXDNS fxDNS;
    public FXEditorStage playerStage;
    public FXEditorStage enemyStage;

    public AniformInfo Player { get; set; }
    public AniformInfo Enemy { get; set; }

    public override void OnLoad()
    {
        throw new NotImplementedException();
    }

    public override void OnRelease()
    {
        throw new NotImplementedException();
    }
}
