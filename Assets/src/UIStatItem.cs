using UnityEngine;

/// <summary>
/// A row of the stats dialog showing one stat: its description and current value.
/// </summary>
public class UIStatItem : MonoBehaviour
{
    public UIStatsInfo info;

    public void Init(Stats stats)
    {
        info.SetUI(stats);
    }
}
