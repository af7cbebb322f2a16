using UnityEngine;

/// <summary>
/// An asset holding strings keyed by int (ChaosModule.faceCfg, never loaded or read).
/// </summary>
public class IntStringFile : ScriptableObject
{
}
