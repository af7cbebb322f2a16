// Placeholder until issue 13: a row of the stats dialog showing one stat.
using System;
using UnityEngine;

public class UIStatItem : MonoBehaviour
{
    public void Init(Stats stats)
    {
        throw new NotImplementedException();
    }
}
