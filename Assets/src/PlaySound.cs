/*
 * Loads each aniform's sound folder and AS table from the AniformSFX config, builds the be-hit
 * sound config from a comma table, and plays named effects from the shared table. LoadSFX has to
 * run first: LoadClip reads s_sfxFolders, and Play reads s_asCfgs, both keyed by aniformIndex. A
 * clip is either played at once through NGUITools or, when its delay is above zero, later by a
 * coroutine run on EffectModule.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using FileHelpers;
using UnityEngine;

/// <summary>
/// One row of the be-hit sound table: the sounds (';') of an attacker's weapon on a defender's material.
/// </summary>
[DelimitedRecord(",")]
[IgnoreFirst]
[IgnoreEmptyLines]
public class BeHitSoundEntry
{
    public string weapon;
    public string defenderMaterial;
    public string sounds;
}

/// <summary>
/// The sound tables of every aniform (AniformSFX: a clip folder and an AS table each), and the named
/// sound effects, rows of the shared (-1) AS table, played when sound effects are on.
/// </summary>
public static class PlaySound
{
    /// <summary>
    /// The aniformIndex whose folder and AS table hold the shared sounds; LoadBeHitSounds and Play
    /// use only this index.
    /// </summary>
    private const int SHARED_INDEX = -1;

    /// <summary>
    /// Holds only the aniforms whose AS table is named and loads, while s_sfxFolders gets a folder
    /// for every row, so Count can be lower than the number of rows.
    /// </summary>
    private static Dictionary<int, ASCfg> s_asCfgs = new Dictionary<int, ASCfg>();
    private static Dictionary<int, string> s_sfxFolders = new Dictionary<int, string>();

    public static int Count
    {
        get { return s_asCfgs.Count; }
    }

    public static void LoadSFX(AniformSFXCfg cfg)
    {
        // Clearing makes a second LoadSFX replace the earlier tables; within one load, a later row
        // with the same aniformIndex overwrites the earlier one.
        s_asCfgs.Clear();
        s_sfxFolders.Clear();
        for (int i = 0; i < cfg.Count; i++)
        {
            AniformSFXPrototype prototype = cfg.GetByIndex(i);
            s_sfxFolders[prototype.aniformIndex] = prototype.sfxPrefab;

            if (!string.IsNullOrEmpty(prototype.asCfg))
            {
                ASCfg asCfg = new ASCfg();
                // When the table fails to load, the error is logged and that aniform keeps its
                // folder but gets no AS table.
                if (asCfg.Load("Resources", prototype.asCfg))
                {
                    s_asCfgs[prototype.aniformIndex] = asCfg;
                }
                else
                {
                    CLog.LogError(string.Format("Can't find {0}.csv", prototype.asCfg));
                }
            }
        }
    }

    /// <summary>
    /// Builds the BeHitSoundDataCfg object from its table; the clips are in the shared sound folder.
    /// Null when the table is missing.
    /// </summary>
    public static BeHitSoundDataCfg LoadBeHitSounds(string bundleName, string assetName)
    {
        TextAsset text = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (text == null)
        {
            return null;
        }

        FileHelperEngine engine = new FileHelperEngine(typeof(BeHitSoundEntry));
        // The class attributes make the engine skip the header line and empty lines.
        BeHitSoundEntry[] entries = engine.ReadString(text.text) as BeHitSoundEntry[];

        // The config lives on a new scene GameObject, which the caller then holds.
        BeHitSoundDataCfg cfg = new GameObject("BeHitSoundDataCfg").AddComponent<BeHitSoundDataCfg>();
        cfg.datas = new BeHitSoundData[entries.Length];
        for (int i = 0; i < entries.Length; i++)
        {
            BeHitSoundData data = new BeHitSoundData();
            data.weapon = StringToEnum.StringToWeaponType(entries[i].weapon);
            data.defenderMaterial = StringToEnum.StringToPhysicalMaterial(entries[i].defenderMaterial);
            // For example, "hitA;hitB" yields two SoundData, each loaded from the shared folder.
            string[] clipNames = entries[i].sounds.Split(';');
            data.sounds = new SoundData[clipNames.Length];
            for (int j = 0; j < clipNames.Length; j++)
            {
                data.sounds[j] = new SoundData();
                data.sounds[j].clip = LoadClip(SHARED_INDEX, clipNames[j]);
            }
            cfg.datas[i] = data;
        }
        return cfg;
    }

    public static void PlaySFX_ButtonClick()
    {
        Play("ButtonClick");
    }

    public static void PlaySFX_ChipGain()
    {
        Play("ChipGain");
    }

    public static void PlaySFX_CreditCountUp()
    {
        Play("CreditCountUp");
    }

    public static void PlaySFX_CreditDrop()
    {
        Play("CreditDrop");
    }

    public static void PlaySFX_CreditGain()
    {
        Play("CreditGain");
    }

    public static void PlaySFX_CrystalGain()
    {
        Play("CrystalGain");
    }

    public static void PlaySFX_DisableButton()
    {
        Play("DisableButton");
    }

    public static void PlaySFX_DronTap()
    {
        Play("DronTap");
    }

    public static void PlaySFX_EnterBossFight()
    {
        Play("EnterBossFight");
    }

    public static void PlaySFX_LOTTERY_GENESIS()
    {
        Play("LOTTERY_GENESIS");
    }

    public static void PlaySFX_SpecialUnlock()
    {
        Play("SpecialUnlock");
    }

    public static void PlaySFX_WindowClose()
    {
        Play("WindowClose");
    }

    public static void PlaySFX_WindowPopUp()
    {
        Play("WindowPopUp");
    }

    /// <summary>
    /// A Random row plays one of its sounds; any other plays each sound after its delay.
    /// </summary>
    private static void Play(string sfxName)
    {
        // Checked before any lookup, so with sound effects off nothing is loaded.
        if (!SoundEffectsSettingState.soundEffectsOn)
        {
            return;
        }

        ASCfg cfg;
        if (!s_asCfgs.TryGetValue(SHARED_INDEX, out cfg))
        {
            return;
        }
        ASPrototype prototype = cfg.GetByAnimationName(sfxName);
        if (prototype == null || prototype.sfxNames.Count == 0)
        {
            return;
        }

        // Random.Range with ints excludes the maximum, so with three names i is 0, 1 or 2.
        // sfxDelays is read at the same index as sfxNames, so it needs at least as many entries.
        if (prototype.playType == ASPrototype.PlayType.Random)
        {
            int i = Random.Range(0, prototype.sfxNames.Count);
            PlayClip(LoadClip(SHARED_INDEX, prototype.sfxNames[i]), prototype.sfxDelays[i]);
        }
        else
        {
            for (int i = 0; i < prototype.sfxNames.Count; i++)
            {
                PlayClip(LoadClip(SHARED_INDEX, prototype.sfxNames[i]), prototype.sfxDelays[i]);
            }
        }
    }

    private static AudioClip LoadClip(int aniformIndex, string clipName)
    {
        // The Dictionary indexer throws if LoadSFX gave this index no row, so the shared (-1) row
        // must be in the AniformSFX config.
        return ResourceMgr.Load("Resources", s_sfxFolders[aniformIndex] + "/" + clipName, typeof(AudioClip)) as AudioClip;
    }

    private static void PlayClip(AudioClip clip, float delay)
    {
        // A deferred clip comes back here with delay 0 after the wait, so it plays then; the
        // coroutine runs only while EffectModule.Instance is active.
        if (delay > 0f)
        {
            EffectModule.Instance.StartCoroutine(PlayClipLater(clip, delay));
            return;
        }
        CLog.Log("PlaySound: " + clip.name);
        NGUITools.PlaySound(clip);
    }

    private static IEnumerator PlayClipLater(AudioClip clip, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayClip(clip, 0f);
    }
}
