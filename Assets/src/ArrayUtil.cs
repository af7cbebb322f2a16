using System;

public static class ArrayUtil
{
    public static bool IsNullOrEmpty(Array array)
    {
        return array == null || array.Length == 0;
    }

    /// <summary>
    /// One element picked at random, or null for a null or empty array.
    /// </summary>
    public static object RandomObject(Array array)
    {
        if (IsNullOrEmpty(array))
        {
            return null;
        }
        return array.GetValue(UnityEngine.Random.Range(0, array.Length));
    }
}
