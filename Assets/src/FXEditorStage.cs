using System;
using UnityEngine;

/// <summary>
/// One side's stage in FX-editor mode: the aniform model shown there (the code never names this type).
/// </summary>
[Serializable]
public class FXEditorStage
{
    public GameObject aniformObj;
}
