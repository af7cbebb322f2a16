using UnityEngine;

/// <summary>
/// An asset holding a list of strings (ChaosModule.uiLevelTagsCfg).
/// </summary>
public class StringArrayFile : ScriptableObject
{
    public string[] strings;
}
