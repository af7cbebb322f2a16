using UnityEngine;

/// <summary>
/// An asset holding a list of strings (ChaosModule.uiLevelTagsCfg, never loaded or read).
/// </summary>
public class StringArrayFile : ScriptableObject
{
}
