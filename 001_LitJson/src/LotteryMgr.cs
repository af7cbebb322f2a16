// Placeholder until issue 8: the lottery scene, its player model and its enter and leave events.
using System;
using UnityEngine;

public class LotteryMgr : MonoBehaviour
{
    public static event Action onMoveIntoLotteryScene;
    public static event Action onMoveOutLotteryScene;
    public static event Action onShowLotteryBlack;

    public GameObject player;

    public void LoadPlayer()
    {
        throw new System.NotImplementedException();
    }

    public void KillPlayer()
    {
        throw new System.NotImplementedException();
    }

    public void CloseLotteryModule()
    {
        throw new System.NotImplementedException();
    }
}
