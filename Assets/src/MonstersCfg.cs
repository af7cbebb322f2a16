/*
 * A serializable per-character entry plus a ScriptableObject holding the array of entries. Asset
 * names for icon, card and preview combine a base name with a two-digit skin number.
 * BuildConfigCache wraps the entry's configs in a ConfigCache. Prepare initialises the skeleton
 * data of every entry and expects each one to be non-null.
 */
using System;
using UnityEngine;
using SkeletonAnimationData = SkeletonData;

[Serializable]
public class CharacterCfgEntry {
    public string name;
    public string icon;
    public string card;
    public string previewImage;
    public string model;
    public string animation;
    public int sortIndex;
    public PhysicalMaterial physicalMaterial;
    public MonstersType monstersType;
    public string attacks;
    public string skillTree;
    public SkeletonData skeletonData;
    public string fxPrefabPath;
    public string sfxPrefabPath;
    public ConfigEntry[] configs;

    public ConfigCache configCache;

    public CharacterCfgEntry() {
    }

    public void BuildConfigCache()
    {
        configCache = new ConfigCache(configs);
    }

    public string GetIcon(int skin)
    {
        // "d2" pads the skin to two digits, so icon "wolf" with skin 3 gives "wolf_03", and skin
        // 123 gives "wolf_123". The Default properties use skin 1, which gives "_01".
        return string.Format("{0}_{1:d2}", icon, skin);
    }

    public string GetCard(int skin)
    {
        return string.Format("{0}_{1:d2}", card, skin);
    }

    public string GetPreview(int skin)
    {
        return string.Format("{0}_{1:d2}", previewImage, skin);
    }

    public string DefaultIcon{
		get{
            return GetIcon(1);
		}
	}

	public string DefaultCard{
		get{
            return GetCard(1);
		}
	}

	public string DefaultPreview{
		get{
            return GetPreview(1);
		}
	}

    private AbilityConfiguration LoadAbility(string name)
    {
        string path = name ;
        // Loads from the "abilities" bundle; any result that is not an AbilityConfiguration
        // becomes null.
        return ((ResourceMgr.Load ("abilities" , path , typeof(AbilityConfiguration))) as AbilityConfiguration);
    }
}

public class MonsterConfiguration : ScriptableObject
{
    public CharacterCfgEntry[] characters;

    public MonsterConfiguration()
    {
    }

    public void Prepare()
    {
        foreach (var entry in characters)
        {           
            // Each entry must have skeletonData set, or this dereference throws.
            entry.skeletonData.Init();
        }
    }
}
