/*
 * Drives the banner ad and the game pause from gameplay events: Start subscribes the handlers and
 * OnDestroy removes the same set. Evolve start and entering the lottery stop the banner, their
 * counterparts replay it with no delay, and video ad begin and finish pause and resume the game.
 * Banner plays run through a named, delayed Invoke so that a pending play can be detected and
 * cancelled.
 */
using UnityEngine;

public class ADOuter : MonoBehaviour
{
    /// <summary>
    /// Must match the DoPlayBannerAD method name exactly, since Invoke, IsInvoking and CancelInvoke
    /// look the method up by this string.
    /// </summary>
    private const string Method_DoPlayBannerAD = "DoPlayBannerAD";

    private const string KEY_PROVIDER = "provider";

	private static ADOuter m_instance;
	public static ADOuter Instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		// Each Awake overwrites the static instance, so the last awakened component is the one
		// Instance returns.
		m_instance = this;
	}


    void Start()
    {
        EvolveStageMgr.onEvloveStart += HandleonEvloveStart;
        EvolveStageMgr.onEvloveFinish += HandleonEvloveFinish;
        LotteryMgr.onMoveIntoLotteryScene += HandleonMoveIntoLotteryScene;
        LotteryMgr.onMoveOutLotteryScene += HandleonMoveOutLotteryScene;
        ADProvider.onBannerADPlayFailed += HandleonBannerADPlayFailed;
        ADProvider.onVideoADPlayBegin += HandleonVideoADPlayBegin;
        ADProvider.onVideoADPlayFinished += HandleonVideoADPlayFinished;
        GameCore.onGameStart += HandleOnGameStart;
    }

    void OnDestroy()
    {
        EvolveStageMgr.onEvloveStart -= HandleonEvloveStart;
        EvolveStageMgr.onEvloveFinish -= HandleonEvloveFinish;
        LotteryMgr.onMoveIntoLotteryScene -= HandleonMoveIntoLotteryScene;
        LotteryMgr.onMoveOutLotteryScene -= HandleonMoveOutLotteryScene;
        ADProvider.onBannerADPlayFailed -= HandleonBannerADPlayFailed;
        ADProvider.onVideoADPlayBegin -= HandleonVideoADPlayBegin;
        ADProvider.onVideoADPlayFinished -= HandleonVideoADPlayFinished;
        GameCore.onGameStart -= HandleOnGameStart;
    }

    private void HandleonEvloveStart()
    {
        StopBannerAD();
    }

    private void HandleonMoveIntoLotteryScene()
    {
        StopBannerAD();
    }

    private void HandleonEvloveFinish(int specialId)
    {
        PlayBannerAD(0);
    }

    private void HandleonMoveOutLotteryScene()
    {
        PlayBannerAD(0);
    }

    private void DoPlayBannerAD()
    {
        BannerADProviderMgr mgr = ADModule.Instance.BannerADMgr;
        mgr.PlayAD();
    }

    public void PlayBannerAD(float delay)
    {
        BannerADProviderMgr mgr = ADModule.Instance.BannerADMgr;
        if (mgr == null) { return; }
        if (!mgr.enable) { return; }

        // A play that is already pending keeps its original delay; later requests, such as
        // repeated failure retries, are dropped rather than stacked.
        if (IsInvoking(Method_DoPlayBannerAD)) { return; }

        Invoke(Method_DoPlayBannerAD, delay);
    }

    public void StopBannerAD()
    {
        BannerADProviderMgr mgr = ADModule.Instance.BannerADMgr;
        if (!mgr.enable) { return; }

        if (IsInvoking(Method_DoPlayBannerAD))
        {
            // Cancels a pending delayed play so it cannot reshow the banner after the stop.
            CancelInvoke(Method_DoPlayBannerAD);
        }

        mgr.StopAD();
    }

    private void HandleonBannerADPlayFailed()
    {
        // Retries after a configured interval; because PlayBannerAD drops requests while one is
        // pending, failures never queue more than one retry.
        float replayInterval = ChaosModule.commonParamCfg.GetFloat("BannerADReplayInterval");
        PlayBannerAD(replayInterval);
    }

    private void HandleonVideoADPlayFinished()
    {
        GameCore.Instance.ResumeGame();
    }

    private void HandleonVideoADPlayBegin()
    {
        GameCore.Instance.PauseGame();
    }

    private void HandleOnGameStart()
    {
        bool play = true;
        // Plays only when firstPlayStage is 2 and no lottery is running.
        if (PlayerDataMgr.Instance.firstPlayStage != 2)
        {
            play = false;
        }

        if (PlayerDataMgr.Instance.isLottering)
        {
            play = false;
        }

        if (play)
        {
            PlayBannerAD(0);
        }
    }
}
