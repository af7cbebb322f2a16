/// <summary>
/// Property key strings in a fixed order, with index 0 in KEYS being the unknown key.
/// </summary>
public class MonsterProperties
{
    const string KEY_UNKNOWN = "unknown";
    const string KEY_STR = "strength";
    const string KEY_STR_P = "strength_p";

    public static readonly string[] KEYS
        = new string[]{KEY_UNKNOWN
            , KEY_STR
            , KEY_STR_P};
}
