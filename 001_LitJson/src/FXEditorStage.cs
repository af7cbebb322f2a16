// Placeholder until issue 12: one side's stage in FX-editor mode (the code never names this type).
using UnityEngine;

public class FXEditorStage
{
    public GameObject aniformObj;
}
