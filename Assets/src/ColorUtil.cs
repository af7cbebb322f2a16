using UnityEngine;

public static class ColorUtil
{
    /// <summary>
    /// The colour as NGUI's "RRGGBB" hex text (upper case, no alpha), e.g. red gives "FF0000".
    /// </summary>
    public static string ColorToString(Color color)
    {
        return string.Format("{0:X2}{1:X2}{2:X2}", ToByte(color.r), ToByte(color.g), ToByte(color.b));
    }

    private static int ToByte(float value)
    {
        if (value <= 0f)
        {
            return 0;
        }
        if (value >= 1f)
        {
            return 255;
        }
        return (int)System.Math.Round(value * 255f);
    }
}
