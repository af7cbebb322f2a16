using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random helpers over UnityEngine.Random.
/// </summary>
public static class RandomUtil
{
    /// <summary>
    /// An int from min (included) to max (excluded).
    /// </summary>
    public static int GetRandomInt(int min, int max)
    {
        return Random.Range(min, max);
    }

    /// <summary>
    /// A float from offset to offset + range, e.g. (100, -50) gives -50..50.
    /// </summary>
    public static float GetRandomFloat(float range, float offset)
    {
        return Random.Range(0f, range) + offset;
    }

    /// <summary>
    /// True with the given chance, from 0 (never) to 1 (always).
    /// </summary>
    public static bool GetRandomResult(float chance)
    {
        return Random.Range(0f, 1f) < chance;
    }

    /// <summary>
    /// True with a chance of hits out of total, e.g. (100, 50) is an even chance.
    /// </summary>
    public static bool GetRandomResult(int total, int hits)
    {
        return GetRandomInt(0, total) < hits;
    }

    /// <summary>
    /// Picks an index with a chance proportional to its weight; -1 when no weight is above 0.
    /// Weights of 0 or below are never picked.
    /// </summary>
    public static int RandomByWeight(List<int> weights)
    {
        int total = 0;
        foreach (int weight in weights)
        {
            if (weight > 0) total += weight;
        }
        if (total <= 0) return -1;

        int r = GetRandomInt(0, total);
        int sum = 0;
        for (int i = 0; i < weights.Count; i++)
        {
            if (weights[i] <= 0) continue;
            sum += weights[i];
            if (r < sum) return i;
        }
        return -1;
    }
}
