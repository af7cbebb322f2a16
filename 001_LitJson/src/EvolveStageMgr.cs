// Placeholder until issue 6: the evolve stage that shows the aniform evolving and raises the evolve events.
using System;
using UnityEngine;

public class EvolveStageMgr : MonoBehaviour
{
    public static Action onEvlovePrepare;
    public static Action onEvloveStart;
    public static Action OnEvolveEffectStart;
    public static Action<int> onEvloveFinish;

    public static bool isEvolveing;

    public GameObject player;

    public static Transform GetMeshChild(Transform root)
    {
        throw new NotImplementedException();
    }
}
