/// <summary>
/// String helpers.
/// </summary>
public static class StringUtil
{
    /// <summary>
    /// Joins the strings with the given separator, e.g. {"a", "b"} and ',' give "a,b".
    /// </summary>
    public static string StringArrayToString(string[] strArr, char contactChar)
    {
        return string.Join(contactChar.ToString(), strArr);
    }
}
