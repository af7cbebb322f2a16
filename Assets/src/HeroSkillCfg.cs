/*
 * Reads hero skill rows from a comma-separated text asset with FileHelpers and groups the
 * resulting prototypes by genetic id, keeping file order within each group. Find then returns
 * either a whole group or the part of it that matches one evolve level.
 */
using System.Collections.Generic;

using UnityEngine;

using FileHelpers;

[IgnoreFirst]
[IgnoreEmptyLines]
[DelimitedRecord(",")]
public class HeroSkillEntry
{
    public int bonusId;
    public int geneticId;
	public string localizationKey;
    public string icon;
    public int evolveLevel;
    public int star;
    public int unlockLevel;
    public string effectType;
    public string note;
    /// <summary>
    /// With FieldNullValue, FileHelpers reads an empty effectValue or cost column as 0 instead of
    /// failing.
    /// </summary>
    [FieldNullValue(typeof(double), "0")]
    public double effectValue;
    [FieldNullValue(typeof(double), "0")]
    public double cost;
}

public class HeroSkillCfg : IAsset
{
    /// <summary>
    /// Maps each genetic id to its skills in file order; ids with no rows have no key.
    /// </summary>
    private Dictionary<int, List<HeroSkillPrototype>> m_skillDict = new Dictionary<int, List<HeroSkillPrototype>>();

    public HeroSkillCfg()
    {
    }

    public bool Load(string bundleName, string assetName)
    {
        // Clearing first means a reload replaces the earlier data. If the asset is missing, the
        // method returns false and leaves the map empty.
        m_skillDict.Clear();

        TextAsset textAsset = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (textAsset == null)
            return false;

        FileHelperEngine engine = new FileHelperEngine(typeof(HeroSkillEntry));
        HeroSkillEntry[] entries = engine.ReadString(textAsset.text) as HeroSkillEntry[];

        foreach (var entry in entries)
        {
            var skill = new HeroSkillPrototype(entry);
            var geneticId = skill.geneticId;

            if (m_skillDict.ContainsKey(geneticId))
            {
                var skills = m_skillDict[geneticId];
                skills.Add(skill);
            }
            else
            {
                var skills = new List<HeroSkillPrototype>();
                skills.Add(skill);
                m_skillDict[geneticId] = skills;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns null for an unknown genetic id, but an empty list when the id exists and no skill
    /// has that evolve level, so callers must handle both.
    /// </summary>
    public List<HeroSkillPrototype> Find(int geneticId, int evolveLevel)
    {
        if (m_skillDict.ContainsKey(geneticId) == false)
            return null;

        var skillList = m_skillDict[geneticId];
        var foundSkillList = new List<HeroSkillPrototype>();
        foreach (var skill in skillList)
        {
            if (skill.evolveLevel == evolveLevel)
            {
                foundSkillList.Add(skill);
            }
        }

        return foundSkillList;
    }

    /// <summary>
    /// Returns the stored list itself, so any change a caller makes alters the loaded config.
    /// </summary>
    public List<HeroSkillPrototype> Find(int geneticId)
    {
        if (!m_skillDict.ContainsKey(geneticId))
            return null;

        var skillList = m_skillDict[geneticId];
        return skillList;
    }
}
