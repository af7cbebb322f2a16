using UnityEngine;

/// <summary>
/// An asset holding strings keyed by int (ChaosModule.faceCfg): ids[i] maps to strings[i].
/// </summary>
public class IntStringFile : ScriptableObject
{
    public int[] ids;
    public string[] strings;
}
