using System;
using UnityEngine;

/// <summary>
/// The lottery scene ("Genesis"): the fight is hidden while ScreenLottery shows the aniform here.
/// Each roll brings the new aniform in with its "prestige" animation, and the roll buttons come back
/// when that animation ends; choosing closes the scene and returns to the fight.
/// </summary>
public class LotteryMgr : MonoBehaviour
{
    public static event Action onMoveIntoLotteryScene;
    public static event Action onMoveOutLotteryScene;
    public static event Action onShowLotteryBlack;

    public GameObject player;
    public Transform playerRoot;
    public GameObject stageCamera;

    void OnEnable()
    {
        AnimationController.OnLotteryAnimFinish += HandleOnLotteryAnimFinish;
    }

    void OnDisable()
    {
        AnimationController.OnLotteryAnimFinish -= HandleOnLotteryAnimFinish;
    }

    /// <summary>
    /// From the prestige window, or at the start when the save is in a lottery: the current aniform
    /// stands on the stage and ScreenLottery takes over.
    /// </summary>
    public void OpenLotteryModule()
    {
        FightMgr.Instance.HideStage();
        stageCamera.SetActive(true);
        player = EvolveStageMgr.LoadPlayerModel(playerRoot);
        TUIScreenMgr.Instance.SwitchScreen(UIObjects.UIScreen.ScreenLottery);
        CLog.Log("LotteryMgr: into the lottery scene with " + PlayerDataMgr.Instance.MonsterId);

        if (onMoveIntoLotteryScene != null)
        {
            onMoveIntoLotteryScene();
        }
    }

    /// <summary>
    /// The rolled aniform comes in (FightMgr.ChangeLotteryPlayer).
    /// </summary>
    public void LoadPlayer()
    {
        player = EvolveStageMgr.LoadPlayerModel(playerRoot);
        player.GetComponent<AnimationController>().TriggerPrestige();
    }

    public void KillPlayer()
    {
        player = null;
        NGUITools.DestroyChildren(playerRoot);
    }

    /// <summary>
    /// The aniform is chosen (UILottery): back to the fight, which gets the aniform's own specials.
    /// </summary>
    public void CloseLotteryModule()
    {
        if (onMoveOutLotteryScene != null)
        {
            onMoveOutLotteryScene();
        }
        if (onShowLotteryBlack != null)
        {
            onShowLotteryBlack();
        }

        KillPlayer();
        stageCamera.SetActive(false);
        FightMgr.Instance.ShowStage();
        AniformSpecialModule.Instance.CreateSpecialMgr(PlayerDataMgr.Instance.PlayerMonster.monsterCfg.monsterIndex, false);
        TUIScreenMgr.ReturnToMainMenu();
        CLog.Log("LotteryMgr: back to the fight with " + PlayerDataMgr.Instance.MonsterId + " at stage " + PlayerDataMgr.Instance.currentStage);
    }

    void HandleOnLotteryAnimFinish()
    {
        UILottery.Instance.ShowButton();
    }
}
