/*
 * Controls a full-screen flash sprite shown over scene changes. Awake keeps it opaque for the
 * first lottery load, otherwise hides it almost at once, and subscribes to the evolve-finished and
 * lottery-black events. Either event makes the sprite opaque and fades it out, and the end of the
 * fade calls Reset. In the lottery case Reset raises onMoveIntoFightScene and hides the sprite 0.8
 * s later when the player is shown; otherwise it hides the sprite right away.
 */
using UnityEngine;
using System;

public class ShowBlackBg : MonoBehaviour
{
    bool m_isLotteryBlack = false;
    public UISprite flashSprite;

    float m_showAlpha = 1;		//显示的Alpha
    float m_showSpeed = 1.5f;	//显示的速度
    float m_showDelay = 0.2f;	//显示前延迟
    public static Action onMoveIntoFightScene;

    void Awake ()
    {
        flashSprite.gameObject.SetActive (true);

        if (UILottery.isLotteryFirstLoad) {
            flashSprite.alpha = 1;
        } else {
            flashSprite.alpha = 0;
            Invoke ("HideBlack", 0.005f);
        }

        // These handlers are removed in OnDestroy, so the events stop referencing this object once
        // it is destroyed.
        EvolveStageMgr.onEvloveFinish += HandleonEvloveFinish;
        LotteryMgr.onShowLotteryBlack += HandleonShowLotteryBlack;
    }

    void OnEnable ()
    {
		
    }

    void HideBlack ()
    {
        flashSprite.gameObject.SetActive (false);
    }

    void OnDestroy ()
    {
        EvolveStageMgr.onEvloveFinish -= HandleonEvloveFinish;
        LotteryMgr.onShowLotteryBlack -= HandleonShowLotteryBlack;
    }

    void CloseflashSprite ()
    {
        flashSprite.gameObject.SetActive (false);
    }

    void HandleonEvloveFinish (int obj)
    {
        flashSprite.gameObject.SetActive (true);
        // This flag selects the branch Reset takes after the fade.
        m_isLotteryBlack = false;
        ShowBlack ();
    }

    void HandleonShowLotteryBlack ()
    {
        flashSprite.gameObject.SetActive (true);
        m_isLotteryBlack = true;
        ShowBlack ();
    }

    void ShowBlack ()
    {
        flashSprite.alpha = m_showAlpha;

        // m_showSpeed is passed as the tween duration, so the fade from 1 to 0 takes 1.5 s after
        // the 0.2 s delay.
        TweenAlpha t = TweenAlpha.Begin (flashSprite.gameObject, m_showSpeed, 0f);
        t.delay = m_showDelay;
        EventDelegate onFadeFinished = new EventDelegate (this, "Reset");
        // oneShot removes the callback after it fires, so a reused tween does not stack Reset
        // calls.
        onFadeFinished.oneShot = true;
        t.AddOnFinished (onFadeFinished);
    }


    public void Reset ()
    {
        if (m_isLotteryBlack) {
            
            Invoke ("ShowPlay", 0.8f);

            if (onMoveIntoFightScene != null) {
                onMoveIntoFightScene ();
            }

        } else {
            flashSprite.gameObject.SetActive (false);
        }
    }

    void ShowPlay ()
    {
        flashSprite.gameObject.SetActive (false);
        FightStageModule.Instance.playerStageMgr.ShowPlayer ();
    }
}
