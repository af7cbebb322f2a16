// Placeholder until issue 8: the prestige window, the prestiged aniforms and their drop bonuses.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPrestige : MonoBehaviour
{
    public static event Action onMoveOutFightScene;

    public static List<string> GetPresiegeMonsterId()
    {
        throw new NotImplementedException();
    }

    public static double CalculateChampionDropBonus()
    {
        throw new NotImplementedException();
    }

    public static double CalculateDroneDropBonus()
    {
        throw new NotImplementedException();
    }
}
