using FileHelpers;

/// <summary>
/// One lottery_cfg row: a player group, its common and better chance lists and their costs. A
/// chance list is written like "30;70", one chance per ';'-separated part.
/// </summary>
[DelimitedRecord(",")]
[IgnoreFirst]
[IgnoreEmptyLines]
public class LotteryEntry
{
    public int groupId;
    public string commonGroupChances;
    public string betterGroupChances;
    public int commonGroupCost;
    public int betterGroupCost;

    public int[] GetCommonGroupChances()
    {
        return ParseChances(commonGroupChances);
    }

    public int[] GetBetterGroupChances()
    {
        return ParseChances(betterGroupChances);
    }

    /// <summary>
    /// A part that fails to parse is logged and left as 0 in its slot.
    /// </summary>
    private static int[] ParseChances(string s)
    {
        string[] ss = s.Split(new char[]{ ';' });
        int[] chances = new int[ss.Length];
        for (int i = 0; i < chances.Length; i++)
        {
            if (!int.TryParse(ss[i], out chances[i]))
            {
                CLog.LogError("LotteryEntry chances error! chances: " + s);
            }
        }
        return chances;
    }
}
