/// <summary>
/// A character's config entries (CharacterCfgEntry.BuildConfigCache); nothing looks them up.
/// </summary>
public class ConfigCache
{
    public ConfigCache(ConfigEntry[] configs)
    {
    }
}
