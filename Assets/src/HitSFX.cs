/*
 * Holds an inspector-edited table of hit sounds keyed by attacking weapon type and defender
 * material, on a component that survives scene loads. Load instantiates the loaded object and
 * returns its component, and Awake stores the most recently awakened one as Instance.
 * GetBeHitSoundData picks the matching row and RandSound picks one of its sounds at random.
 */
using UnityEngine;
using System;

using Random = UnityEngine.Random;

[Serializable]
public class BeHitSoundData
{
    public WeaponType weapon;
    public PhysicalMaterial defenderMaterial;
    public SoundData[] sounds;

    public SoundData RandSound()
    {
        // The int overload excludes the maximum, so the index runs from 0 to Length-1, and an
        // empty sounds array throws.
        int index = UnityEngine.Random.Range(0, sounds.Length);
        return sounds[index];
    }
}

public class BeHitSoundDataCfg : MonoBehaviour {

    public BeHitSoundData[] datas;

    private static BeHitSoundDataCfg m_instance;

    void Awake()
    {
        m_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static BeHitSoundDataCfg Instance
    {
        get
        {
            return m_instance;
        }
    }

    public static BeHitSoundDataCfg Load(string bundleName, string assetName)
    {
        UnityEngine.Object obj = ResourceMgr.Load(bundleName, assetName);
        if (obj == null)
            return null;

        GameObject go = UnityEngine.Object.Instantiate(obj) as GameObject;

        BeHitSoundDataCfg cfg = go.GetComponent<BeHitSoundDataCfg>();
        return cfg;
    }

    public BeHitSoundData GetBeHitSoundData(WeaponType atkWeapon, PhysicalMaterial defMaterial)
    {
        // Linear scan in which the first row matching both keys wins, and null means no row has
        // that pair.
        foreach (BeHitSoundData data in datas)
        {
            if (data.weapon == atkWeapon && data.defenderMaterial == defMaterial)
                return data;
        }

        return null;
    }

}
