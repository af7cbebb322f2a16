using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Describe a list of abilities which can be customized by player.
/// </summary>
public class AbilityConfiguration : ScriptableObject
{
    /// <summary>
    /// host is not used in this class.
    /// </summary>
    public object host;
    public List<AbilityPrototype> abilities = new List<AbilityPrototype>();

    public void Add(AbilityPrototype ability)
    {
        abilities.Add(ability);
    }

    public void Clear()
    {
        abilities.Clear();
    }

    public int Count
    {
        get { return abilities.Count; }
    }

    /// <summary>
    /// Gives every ability in the list the same name.
    /// </summary>
    public void SetLocalizedName(string name)
    {
        foreach (var ability in abilities)
        {
            ability.abilityName = name;
        }
    }

    /**
     * Get an ability by index in current configuration
     * 
     * if within range return ability else return null
     */
    public AbilityPrototype GetAbility(int index)
    {
        // Indices 0 through Count-1 are valid. An empty list always returns null.
        if (index < 0 || index > Count - 1)
        {
            return null;
        }

        return abilities[index];
    }
}
