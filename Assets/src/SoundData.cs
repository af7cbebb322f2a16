using System;
using UnityEngine;

/// <summary>
/// One sound a BeHitSoundData can pick, set in the BeHitSoundDataCfg prefab.
/// </summary>
[Serializable]
public class SoundData
{
    public AudioClip clip;
}
