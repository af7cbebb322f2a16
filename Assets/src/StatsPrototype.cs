/*
 * Defines one CSV row of the stats table and turns it into a prototype with a parsed StatsType and
 * localized text. Every row gets a description, looked up under the description prefix plus the
 * row's key. The value template, which formats time played, is looked up only for TimePlayed rows.
 */
using UnityEngine;

/// <summary>
/// Fields map to columns in declaration order; the header row and blank lines are skipped.
/// </summary>
[FileHelpers.IgnoreEmptyLines]
[FileHelpers.IgnoreFirst]
[FileHelpers.DelimitedRecord(",")]
public class StatsEntry
{
    public int statsId;
    public string localizationKey;
    public string statsType;
    public string note;
}

public class StatsPrototype
{
    public const string LOCAL_DESC_KEY_PREFIX = "Stats_Desc_";
    public const string LOCAL_VALUE_KEY_PREFIX = "Stats_Value_";

    public int statsId;
    public string localizationKey;
    public string localizedDesc;
    public string localizedValue;

    public StatsType statsType;

    public StatsPrototype(StatsEntry entry)
    {
        this.statsId = entry.statsId;
        this.statsType = StringToEnum.StringToStatsType(entry.statsType);
        this.localizationKey = entry.localizationKey;
        if (this.statsType == StatsType.TimePlayed)
        {
            this.localizedValue = GetLocalizedValue(this.localizationKey);
        }
        this.localizedDesc = GetLocalizedDesc(this.localizationKey);
    }

    private static string GetLocalizedDesc(string shortKey)
    {
        string localeKey = LOCAL_DESC_KEY_PREFIX + shortKey;
        return Localization.Get(localeKey);
    }

    private static string GetLocalizedValue(string shortKey)
    {
        string localeKey = LOCAL_VALUE_KEY_PREFIX + shortKey;
        return Localization.Get(localeKey);
    }
}
