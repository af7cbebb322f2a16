using UnityEngine;
using System.Text;

/// <summary>
/// One effect of an ability. The fields are serialized by Unity and ToString gives a one-line form.
/// </summary>
[System.Serializable]
public class AbilityEffect
{
    /// <summary>
    /// Description of skill effects.
    /// </summary>
    public string desc;

    /// <summary>
    /// Effect target.
    /// </summary>
    public AbilityEffectTarget target;

    /// <summary>
    /// Effect type.
    /// </summary>
    public AbilityEffectType type;

    /// <summary>
    /// Effective value.
    /// </summary>
    public string value1;

    /// <summary>
    /// Second value while needed.
    /// </summary>
    public string value2;

    /// <summary>
    /// The asset which depended by effect type.
    /// for instance:
    /// AddBuff&DelBuff: BuffPrototype Asset
    /// </summary>
    public ScriptableObject asset;

    /// <summary>
    /// Get description with value replaced.
    /// </summary>
    public string GetDescription(Color color)
    {
        string localKey = null;
        if (string.IsNullOrEmpty(desc)) { localKey = DefaultLocalKey; }
        else { localKey = desc; }
        // A localized result equal to the key is treated as a missing translation, and the raw key
        // is returned without value substitution.
        string descInLocal = Localization.Localize(localKey);
        if (descInLocal == localKey) { return localKey; }
        else { return ReplaceWithValues(descInLocal, color); }
    }

    /// <summary>
    /// begin with "Effect_"
    /// </summary>
    private string DefaultLocalKey
    {
        get
        {
            string key = "Effect_" + type;
            return key;
        }
    }

    /// <summary>
    /// Replace with value in str.
    /// </summary>
    private string ReplaceWithValues(string str, Color color)
    {
        // The color tag is prefixed first. Any [color] placeholders are then replaced with the
        // same tag.
        StringBuilder result = new StringBuilder(str);
        var colorStr = "[" + ColorUtil.ColorToString(color) + "]";
        result.Insert(0, colorStr);
        // An empty or null value leaves its [value1] or [value2] placeholder in the text.
        if (!string.IsNullOrEmpty(value1)) { result.Replace("[value1]", value1); }
        if (!string.IsNullOrEmpty(value2)) { result.Replace("[value2]", value2); }
        if(asset != null)
        {
            // [asset] is only substituted for AddBuff.
            if (type == AbilityEffectType.AddBuff)
            {
                // [asset] stands for buff name
                result.Replace("[asset]", (asset as BuffPrototype).LocalizedName);
            }
        }

        result.Replace("[color]", colorStr);

        return result.ToString();
    }

    /// <summary>
    /// a version compatible with unity serialization
    /// </summary>
    public override string ToString()
    {
        // Fields are separated by semicolons, and which fields follow target;type depends on the
        // type. For example, an AddBuff effect gives target;AddBuff;buffName.
        string result = target + ";" + type;
        if (type == AbilityEffectType.AddBuff || type == AbilityEffectType.DelBuff)
        {
            return result + ";" + (asset as BuffPrototype).name;
        }
        else if (type == AbilityEffectType.BuffExtValue)
        {
            return result + ";" + (asset as BuffPrototype).name + ";" + SanitizeString(value1);
        }
        else if (type == AbilityEffectType.PlayFX || type == AbilityEffectType.StopFX)
        {
            return result + ";" + SanitizeString(value1);
        }
        else if (type == AbilityEffectType.Action)
        {
            return result + ";" + SanitizeString(value1);
        }
        return result + ";" + SanitizeString(value1) + ";" + SanitizeString(value2);
    }

    /// <summary>
    /// Trims whitespace and removes carriage returns.
    /// </summary>
    private string SanitizeString(string oldString)
    {
        return oldString.Trim().Replace("\r", string.Empty);
    }
}
