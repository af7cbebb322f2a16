using System.Collections.Generic;

/// <summary>
/// A character's config entries by key; a later entry with the same key replaces the earlier one.
/// </summary>
public class ConfigCache
{
    private Dictionary<string, string> m_values = new Dictionary<string, string>();

    public ConfigCache(ConfigEntry[] configs)
    {
        if (configs == null)
        {
            return;
        }
        foreach (ConfigEntry entry in configs)
        {
            if (entry == null || entry.key == null)
            {
                continue;
            }
            m_values[entry.key] = entry.val;
        }
    }

    /// <summary>
    /// The value of the key, or null when there is none.
    /// </summary>
    public string Get(string key)
    {
        string val;
        if (key != null && m_values.TryGetValue(key, out val))
        {
            return val;
        }
        return null;
    }
}
