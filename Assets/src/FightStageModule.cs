/*
 * Decides which opponent is on stage during a fight. LoadStage, or its coroutine form, builds the
 * stage's opponent list with regular opponents first and the boss as the last entry. Enemy models
 * for a five-stage window are loaded only on first use or right after a champion stage, and the
 * distinct regular ids are collected for farming mode. ShowEnemy, NextEnemy, FightBoss and
 * ShowNextFarmingEnemy then change currentEnemyIndex and ask EnemyStageMgr to swap the displayed
 * model. In farming mode a high-value target can take over until the next ShowEnemy. Awake sets
 * the singleton and registers it with ModuleMgr.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightStageModule : GameModule
{
	private static FightStageModule s_instance = null;
	public PlayerStageMgr playerStageMgr = null;
	public EnemyStageMgr enemyStageMgr = null;
	public UIFightBackground fightBackground;

    // camera setup
    public GameObject stageCamera;
    public Camera camera;

    public int currentEnemyIndex;
    public List<AniformInfo> currentStageEnemys = null;
    bool m_inited = false;
    Vector3 m_enemyPosition;
    int m_evolveLevel;

    public FriendStageMgr friendStageMgr;

    public Vector3 cameraResetPosition;
    public Vector3 cameraResetAngle;
    public List<string> farmingEnemyIds = new List<string>();
    private string m_currentHVTId = null;
    private AniformInfo m_currentHVT = null;
    private GameObject m_currentHVTObj;
    /// <summary>
    /// While true, CurrentEnemy and CurrentEnemyObject return the high-value target instead of the
    /// indexed opponent; ShowEnemy clears it.
    /// </summary>
    private bool m_useFarmingHVT = false;

    public GameObject dropCreditRoot;

    public static FightStageModule Instance
	{
		get
		{
			return s_instance;
		}
	}

    void Awake()
    {
        s_instance = this;
        ModuleMgr.Instance.Register(s_instance);
    }

    public AniformInfo CurrentEnemy
    {
        get
        {
            if (m_useFarmingHVT)
            {
                return m_currentHVT;
            }

            // LoadStage leaves the index at -1, which is read here as the first opponent.
            int enemyIndex = this.currentEnemyIndex < 0 ? 0 : this.currentEnemyIndex;
            return this.currentStageEnemys[enemyIndex];
        }
    }

    public GameObject CurrentEnemyObject
    {
        get
        {
            if (m_useFarmingHVT)
            {
                return m_currentHVTObj;
            }

            var enemyId = GetEnemyId(currentEnemyIndex);
            return enemyStageMgr.GetEnemyObj(enemyId);
        }
    }

    public Vector3 CurrentEnemyPosition
    {
        get
        {
            var obj = CurrentEnemyObject;
            if (obj != null)
            {
                m_enemyPosition = obj.transform.position;
            }
            // Returns the last known position when the enemy object can't be found.
            return m_enemyPosition;
        }
    }

    public void LoadPlayer()
    {
        playerStageMgr.LoadPlayer();

    }

	public void LoadStage(int stage,int evolveLevel)
	{
		// The previous stage is a champion stage when it is a multiple of 5, so stage 1 (previous
		// 0) or 6 (previous 5) reloads models while stages 2 to 5 reuse them; m_evolveLevel
		// changes only on this path.
		if(!m_inited||IsChampionStage(stage-1))
		{
			m_inited = true;

            m_evolveLevel = evolveLevel;
            int startStage = stage;
			// The window covers five stages, e.g. 6 to 10; GetOpponentIds trims the end down to a
			// multiple of 5, so a first load at stage 3 covers 3 to 5.
			int endStage = stage + 5 - 1;
            LoadEnemys(startStage, endStage, evolveLevel);
            LoadFriend(UIFriendTab.FriendAniformId);
		}
        currentEnemyIndex = -1;

        currentStageEnemys = ChaosModule.stageCfg.RandomOpponents(stage, m_evolveLevel);

        farmingEnemyIds.Clear();
        m_currentHVTId = ChaosModule.highValueTargetCfg.GetMatchedAniformId(m_evolveLevel);

        // Stops before the last entry, the boss, and skips the high-value target and duplicates,
        // so farming draws only regular opponents.
        for( var i = 0; i < currentStageEnemys.Count - 1; i++ )
        {
            var info = currentStageEnemys[i];
            var infoMonsterId = info.monsterCfg.monsterId;
            if(infoMonsterId != m_currentHVTId && !farmingEnemyIds.Contains(infoMonsterId))
            {
                farmingEnemyIds.Add(infoMonsterId);
            }
        }

        enemyStageMgr.ResetEnemyRoots();
    }
    private void LoadEnemys(int startStage,int endStage,int evolveLevel)
    {
        enemyStageMgr.LoadEnemys(startStage, endStage, evolveLevel);

    }

    public IEnumerator CoroutineLoadStage(int stage, int evolveLevel)
    {
        // Same steps as LoadStage, but it waits for the enemy models to finish loading before
        // loading the friend.
        if (!m_inited || IsChampionStage(stage - 1))
        {
            m_inited = true;

            m_evolveLevel = evolveLevel;
            int startStage = stage;
            int endStage = stage + 5 - 1;
            yield return StartCoroutine(CoroutineLoadEnemys(startStage, endStage, evolveLevel));
            LoadFriend(UIFriendTab.FriendAniformId);
        }
        currentEnemyIndex = -1;

        currentStageEnemys = ChaosModule.stageCfg.RandomOpponents(stage, m_evolveLevel);

        farmingEnemyIds.Clear();
        m_currentHVTId = ChaosModule.highValueTargetCfg.GetMatchedAniformId(m_evolveLevel);

        for (var i = 0; i < currentStageEnemys.Count - 1; i++)
        {
            var info = currentStageEnemys[i];
            var infoMonsterId = info.monsterCfg.monsterId;
            if (infoMonsterId != m_currentHVTId && !farmingEnemyIds.Contains(infoMonsterId))
            {
                farmingEnemyIds.Add(infoMonsterId);
            }
        }

        enemyStageMgr.ResetEnemyRoots();
    }
    private IEnumerator CoroutineLoadEnemys(int startStage, int endStage, int evolveLevel)
    {
        yield return StartCoroutine(enemyStageMgr.CoroutineLoadEnemys(startStage, endStage, evolveLevel));
    }

    public void ShowNextFarmingEnemy()
    {
        if (!m_useFarmingHVT)
        {
            // The chest roll runs only when a high-value target is not already shown, so two in a
            // row can't happen here.
            if (PlayerDataMgr.Instance.currentStage >= ChaosModule.commonParamCfg.GetInt("HVTStartStage"))
            {
                var chestAppear = RandomUtil.GetRandomResult(PlayerDataMgr.Instance.ChestAppearChance);
                if (chestAppear)
                {
                    enemyStageMgr.ChangeEnemy(m_currentHVTId);
                    m_useFarmingHVT = true;
                    m_currentHVT = new AniformInfo(ChaosModule.monstersCfg.GetMonsterCfg(m_currentHVTId), AniformType.EnemyChest, 
                        Localization.Get("HVT_Name"));
                    m_currentHVTObj = enemyStageMgr.GetEnemyObj(m_currentHVTId);
                    return;
                }
            }
        }

        var count = farmingEnemyIds.Count;
        var outCount = 0;
        // Makes up to 20 draws for an id different from the current enemy; if the only farming id
        // is the current enemy's, every draw fails and the error below is logged.
        while(outCount < 20)
        {
            outCount++;
            var random = RandomUtil.GetRandomInt(0, count);
            if (farmingEnemyIds[random] == this.CurrentEnemy.monsterCfg.monsterId)
            {
                continue;
            }
            // Each index holding the drawn id is shown in turn, so the last matching index ends up
            // as currentEnemyIndex.
            for (var i = 0; i < currentStageEnemys.Count; i++)
            {
                if(farmingEnemyIds[random] == currentStageEnemys[i].monsterCfg.monsterId)
                {
                    ShowEnemy(i);
                }
            }
            return;
        }
        CLog.LogError("didn't find the enemy in farming mode, enemyCount=" + count);
    }

    public void ShowEnemy(int enemyIndex)
    {
        m_useFarmingHVT = false;
        ChangeEnemy(enemyIndex);
        this.currentEnemyIndex = enemyIndex;
    }

    void ChangeEnemy(int enemyIndex)
    {
        var enemyId = GetEnemyId(enemyIndex);
        enemyStageMgr.ChangeEnemy(enemyId);
    }

    public void NextEnemy()
    {
        currentEnemyIndex++;
        // TotalEnemyCountEachStage equals the boss's index, so this cycles through regular
        // opponents only: with 5 monsters per stage, index 3 wraps to 0.
        if (currentEnemyIndex >= TotalEnemyCountEachStage)
        {
           currentEnemyIndex = 0;
        }
        ChangeEnemy(currentEnemyIndex);
    }

    public void FightBoss()
    {
        // The boss is always the last entry of the list built by RandomOpponents.
        ShowEnemy(currentStageEnemys.Count - 1);
    }

    string GetEnemyId(int enemyIndex)
    {
        return currentStageEnemys[enemyIndex].monsterCfg.monsterId;
    }
    void DisappearEnemy(int enemyIndex)
    {
        var enemyId = GetEnemyId(enemyIndex);
        enemyStageMgr.Disappear(enemyId);
    }

    public void DisappearCurrentEnemy()
    {
        var obj = CurrentEnemyObject;
        // Deactivates the enemy's parent object, which hides its whole root.
        var tf = obj.transform.parent;
        tf.gameObject.SetActive(false);
    }


    public AsyncOperation UpdateArena(bool forceUpdate = false)
    {
      return  fightBackground.UpdateArena(forceUpdate);
    }

    public int TotalEnemyCountEachStage { get { return PlayerDataMgr.Instance.StageMonsterCount - 1; } }

    public override void OnLoad()
    {

    }

    public override void OnRelease()
    {

    }

	public static bool IsChampionStage(int stage)
	{
        // True for every multiple of 5, including 0.
        return (stage) % 5 == 0;
    }


    public void LoadFriend(string friendAniformId)
    {
        friendStageMgr.LoadFriend(friendAniformId);
    }

    public void ResetCamera()
    {
        stageCamera.transform.localPosition = cameraResetPosition;
        stageCamera.transform.localEulerAngles = cameraResetAngle;
    }

    public void HideStage()
    {
        playerStageMgr.HidePlayer();
        enemyStageMgr.Hide();
        stageCamera.SetActive(false);
        dropCreditRoot.SetActive(false);
        this.friendStageMgr.gameObject.SetActive(false);

        // Drops are cleared here; ShowStage re-enables the controller but brings back none of the
        // cleared children.
        this.GetComponent<FightDropController>().ClearChild();
        this.GetComponent<FightDropController>().enabled = false;
    }

    public void ShowStage()
    {
        playerStageMgr.ShowPlayer();
        enemyStageMgr.Show();
        stageCamera.SetActive(true);
        dropCreditRoot.SetActive(true);
        this.friendStageMgr.gameObject.SetActive(true);
        this.GetComponent<FightDropController>().enabled = true;
    }
}
