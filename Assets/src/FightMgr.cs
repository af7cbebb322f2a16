/*
 * Runs the auto-battle between a player runtime and an enemy runtime, with a Stateless state
 * machine moving through pre-fight, common fight, boss fight, farming, finish-move and prestige
 * states. Animation callbacks drive the loop: hit points apply damage and can kill either side,
 * and a completed enemy death advances to the next enemy, the boss, the next stage or the next
 * farming enemy. Taps from TouchNotifier add active damage and start tap-attack animations. Update
 * keeps both sides attacking or teasing while idle and runs the boss timer, whose timeout enters
 * the finish move. The flags m_canTapEffect, m_playerSpecialPA and m_friendAssisting gate both
 * taps and incoming damage. Results go out through static Action events.
 */
using UnityEngine;
using System.Collections;
using Stateless;
using SuperExtendMethod;
using System.Collections.Generic;
using PigeonCoopToolkit;

public class FightMgr : MonoBehaviour {

	public enum State{
		NoState,
		PreFight,
		CommonFight,
		BossFight,
		Farming,//刷图
		/// <summary>
		/// Entered from BossFight when the boss timer runs out. In this state player hit points
		/// deal no damage, taps only animate, and any enemy hit point kills the player.
		/// </summary>
		FinishMove, //必杀模式
        Prestaged,
	}


	public enum Trigger{
		Prepare,
		StartCommonFight,
		StartBossFight,
		StartFarming,
		StartFinishMove,
        Prestige,
        StartFriendAssist,
	}

    public enum DropReason
    {
        EnemyDefeated,
        TapGoldSpecial,
    }

	/// <summary>
	/// PlayerPrefs key that limits the first-defeat hint to one showing.
	/// </summary>
	private const string KEY_FIRST_DEFEATED_BY_BOSS = "FirstDefeatedByBoss";

	public FightRuntime player;
	public FightRuntime enemy;
	public FightStageModule fightStage;

	private bool disableTouch;
	private bool m_canTapEffect = true;

	/// <summary>
	/// Arguments are the HP before the hit, the HP after it and the final damage after boss bonus,
	/// critical and scale.
	/// </summary>
	public static System.Action<double, double, double> OnEnemyHpModified;
	public static System.Action<double, DropReason> OnSoftCurrencyDroped;
	public static System.Action<double> OnDNADropped;
	/// <summary>
	/// Arguments are the final damage, whether it was critical and whether it came from a special.
	/// </summary>
	public static System.Action<double, bool, bool> OnEnemyTapDamaged;
	public static System.Action OnStageChanged;
	public static System.Action<AniformType> OnEnemyChanged;
	public static System.Action<float> OnUpdateBossFury;
	public static System.Action<double> OnActiveDamageUpdated;
	public static System.Action OnFightStart;
	public static System.Action<AniformType> OnEnemyDead;
	public static System.Action OnSpecialBurstHit;
	public static System.Action<AniformType> OnPlayerDefeated;
	public static System.Action OnEnterFinishMove;
    public static System.Action OnFriendAssistedStart;
    public static System.Action OnFriendAssistedEnd;
    public static System.Action OnPreFastKill;
    public static System.Action OnFastKilled;

	/// <summary>
	/// Assigned in Awake, so the most recently awakened FightMgr is the one Instance returns.
	/// </summary>
	static FightMgr s_instance = null;
	public static FightMgr Instance{
		get{
			return s_instance;
		}
	}

	/// <summary>
	/// Seconds left in the boss fight, computed in UpdateBossTime as enemy.BossTime - Time.time;
	/// TryToKillGenMod reads it to find the elapsed boss time. It is only refreshed while a living
	/// boss is being fought.
	/// </summary>
	float m_bossTimeLeft;
	StateMachine<State,Trigger> m_sm;
    /// <summary>
    /// The state before the most recent Fire. Entry handlers read it to tell where they came from,
    /// because Fire sets it before the machine runs them.
    /// </summary>
    State m_lastState;

	/// <summary>
	/// When true, Update schedules enemy teasing instead of alternating auto attacks. It is set
	/// when no genetic module is unlocked and on prestige, and cleared by any hero level-up.
	/// </summary>
	bool m_isTeasingModel = false;

	/// <summary>
	/// Blocks KillGenMod. It is set again on every boss fight entry and cleared by the first tap
	/// that reaches HandleOnFingerTouched's end.
	/// </summary>
	private bool m_genModProtect = true;

	/// <summary>
	/// True from a burst special's start until the next player hit point applies the burst or the
	/// special animation completes. While set, taps do not animate and enemy hits are not taken.
	/// </summary>
	private bool m_playerSpecialPA = false;//播特殊技能

    private bool m_tapGoldMode = false;

    /// <summary>
    /// Static so the static IsFriendAssisting can read it without an instance.
    /// </summary>
    private static bool m_friendAssisting = false;

    /// <summary>
    /// Realtime of the latest pause, measured by Time.realtimeSinceStartup, which keeps counting
    /// while the game is paused.
    /// </summary>
    private float m_lastGamePauseTime;

	/// <summary>
	/// The state machine is built here, before OnEnable's GetState calls need it.
	/// </summary>
	void Awake () {
		s_instance = this;
		InitStateMachine();
	}

	/// <summary>
	/// Besides subscribing, this resolves a fight left unfinished while disabled. A finish move
	/// swaps in the next farming enemy, marks the player alive and fires StartFarming; because
	/// m_lastState is then FinishMove, OnEntryFarmingMode does not show a second enemy. A boss
	/// fight with a living boss hides it and also falls back to farming.
	/// </summary>
	void OnEnable()
	{
		AnimationController.OnReachHitPoint += HandleHitPoint;
		AnimationController.OnDeathAnimationComplete += HandleOnDeathAnimationComplete;
        AnimationController.OnTapHitAnimationComplete += HandleOnTapHitAnimationComplete;
        AnimationController.OnPlayerRevive += HandleOnPlayerRevive;
        TouchNotifier.OnFingerTouched += HandleOnFingerTouched;
		MonsterLevelUp.onMonsterLevelUp += HandleonMonsterLevelUp;
        AnimationController.OnPlayerCoverStart += HandleOnPlayerCoverStart;
        AnimationController.OnJumpOutComplete += HandleOnJumpOutComplete;
        AnimationController.OnSpecialAnimComplete += HandleOnSpecialAnimComplete;

        GameCore.OnGamePause += HandleOnGamePause;

        if (GetState() == State.FinishMove)
        {
            fightStage.DisappearCurrentEnemy();
            fightStage.ShowNextFarmingEnemy();
            enemy = new FightRuntime(fightStage.CurrentEnemy);
            player.isDead = false;// 必杀后初始为死亡状态
            if (OnEnemyChanged != null)
            {
                OnEnemyChanged(fightStage.CurrentEnemy.monsterType);
            }

            Fire(Trigger.StartFarming);
        }

        if (GetState() == State.BossFight)
        {
            if (enemy.isDead)
            {
                return;
            }
            fightStage.DisappearCurrentEnemy();
            Fire(Trigger.StartFarming);
        }
	}
	
	/// <summary>
	/// Removes exactly the handlers OnEnable adds. The subscriptions made in Start stay until
	/// OnDestroy.
	/// </summary>
	void OnDisable()
	{
		AnimationController.OnReachHitPoint -= HandleHitPoint;
		AnimationController.OnDeathAnimationComplete -= HandleOnDeathAnimationComplete;
        AnimationController.OnTapHitAnimationComplete -= HandleOnTapHitAnimationComplete;
        AnimationController.OnPlayerRevive -= HandleOnPlayerRevive;
		TouchNotifier.OnFingerTouched -= HandleOnFingerTouched;
		MonsterLevelUp.onMonsterLevelUp -= HandleonMonsterLevelUp;
		AnimationController.OnPlayerCoverStart -= HandleOnPlayerCoverStart;
        AnimationController.OnJumpOutComplete -= HandleOnJumpOutComplete;
        AnimationController.OnSpecialAnimComplete -= HandleOnSpecialAnimComplete;

        GameCore.OnGamePause -= HandleOnGamePause;

	}

	/// <summary>
	/// These subscriptions last until OnDestroy, so damage recalculation keeps running while the
	/// component is disabled or the stage is hidden.
	/// </summary>
	void Start()
	{
        Hero.onHeroLevelUp += HandleonHeroLevelUp;
        Hero.onHeroSkillUnlock += HandleonHeroSkillUnlock;
        AniformSpecial.onSpecialActiveBegin += HandleonSpecialActiveBegin;
        AniformSpecial.onSpecialActiveEnd += HandleonSpecialActiveEnd;
        DroneSpecial.onSpecialActiveBegin += HandleonSpecialActiveBegin;
        DroneSpecial.onSpecialActiveEnd += HandleonSpecialActiveEnd;
        Skill.onSkillLevelUp += HandleonSkillLevelUp;
        Skill.onSkillTreeReset += HandleonSkillTreeReset;
		AniformSpecial.onTapGoldBegin += HandleonTapGoldBegin;
		AniformSpecial.onTapGoldEnd += HandleonTapGoldEnd;
		Goods.onTapGoldBegin += HandleonTapGoldBegin;
		Goods.onTapGoldEnd += HandleonTapGoldEnd;
        Goods.onGoodsUseStatusChanged += HandleonGoodsUseStatusChanged;
        Mission.onMissionStageChanged += HandleonMissionStageChanged;
        GameEffect.onEffectBegin += HandleOnEffectBegin;
        GameEffect.onEffectEnd += HandleOnEffectEnd;
        ShowBlackBg.onMoveIntoFightScene += HandleOnMoveIntoFightScene;
        PlayerDataMgr.onTotalEarnedChipsChanged += HandleonTotalEarnedChipsChanged;


	}

    void OnDestroy()
    {
        Hero.onHeroLevelUp -= HandleonHeroLevelUp;
        Hero.onHeroSkillUnlock -= HandleonHeroSkillUnlock;
        AniformSpecial.onSpecialActiveBegin -= HandleonSpecialActiveBegin;
        AniformSpecial.onSpecialActiveEnd -= HandleonSpecialActiveEnd;
        DroneSpecial.onSpecialActiveBegin -= HandleonSpecialActiveBegin;
        DroneSpecial.onSpecialActiveEnd -= HandleonSpecialActiveEnd;
        Skill.onSkillLevelUp -= HandleonSkillLevelUp;
        Skill.onSkillTreeReset -= HandleonSkillTreeReset;
        AniformSpecial.onTapGoldBegin -= HandleonTapGoldBegin;
        AniformSpecial.onTapGoldEnd -= HandleonTapGoldEnd;
        Goods.onTapGoldBegin -= HandleonTapGoldBegin;
        Goods.onTapGoldEnd -= HandleonTapGoldEnd;
        Goods.onGoodsUseStatusChanged -= HandleonGoodsUseStatusChanged;
        Mission.onMissionStageChanged -= HandleonMissionStageChanged;
        GameEffect.onEffectBegin -= HandleOnEffectBegin;
        GameEffect.onEffectEnd -= HandleOnEffectEnd;
        ShowBlackBg.onMoveIntoFightScene -= HandleOnMoveIntoFightScene;
        PlayerDataMgr.onTotalEarnedChipsChanged -= HandleonTotalEarnedChipsChanged;
    }

	/// <summary>
	/// Defines every allowed transition. Stateless throws InvalidOperationException when a trigger
	/// is fired that the current state does not permit, so callers either check the state first or
	/// use Can. Farming cannot go straight to CommonFight, and Prestaged can only leave through
	/// StartCommonFight.
	/// </summary>
	void InitStateMachine()
	{
		StateMachine<State, Trigger> fightSM = new StateMachine<State, Trigger>(State.NoState);

		// NoState
		fightSM.Configure(State.NoState)
			.Permit(Trigger.Prepare, State.PreFight);
		
		// PreFight
		fightSM.Configure(State.PreFight)
			.OnEntry(OnEntryPreFight)
			.Permit(Trigger.StartCommonFight, State.CommonFight)
			.Permit(Trigger.StartBossFight, State.BossFight)
			.Permit(Trigger.StartFarming, State.Farming);

		fightSM.Configure(State.CommonFight)
			.OnEntry(OnEntryCommonFight)
			.Permit(Trigger.StartBossFight, State.BossFight)
            .Permit(Trigger.Prestige, State.Prestaged);

		fightSM.Configure(State.BossFight)
			.OnEntry(OnEntryBossFight)
			.Permit(Trigger.StartCommonFight, State.CommonFight)
			.Permit(Trigger.StartFinishMove, State.FinishMove)
			.Permit(Trigger.StartFarming, State.Farming)
            .Permit(Trigger.Prestige, State.Prestaged);

		fightSM.Configure(State.FinishMove)
			.OnEntry(OnEntryFinishMove)
            .OnExit(OnExitFinishMove)
			.Permit(Trigger.StartFarming, State.Farming)
            .Permit(Trigger.Prestige, State.Prestaged);

		fightSM.Configure(State.Farming)
			.OnEntry(OnEntryFarmingMode)
			.Permit(Trigger.StartBossFight, State.BossFight)
            .Permit(Trigger.Prestige, State.Prestaged);

        fightSM.Configure(State.Prestaged)
            .Permit(Trigger.StartCommonFight, State.CommonFight);

		m_sm = fightSM;
	}

	/// <summary>
	/// Raises OnFightStart before moving NoState to PreFight; Prepare is permitted only from
	/// NoState.
	/// </summary>
	public void StartFight()
	{
		if (OnFightStart != null) {
			OnFightStart();
		}

        Fire(Trigger.Prepare);
	}
    /// <summary>
    /// Update does nothing until both the player runtime made here and an enemy runtime exist.
    /// </summary>
    public void LoadAndInitPlayer()
    {
        fightStage.LoadPlayer();
        player = new FightRuntime(PlayerDataMgr.Instance.PlayerMonster);
    }

    /// <summary>
    /// Passes false to the stage's arena update and returns its AsyncOperation for the caller to
    /// await.
    /// </summary>
    public AsyncOperation UpdateArena()
    {
        return fightStage.UpdateArena(false);
    }

	/// <summary>
	/// Chooses the opening mode from the saved progress. With StageMonsterCount 5, a saved index of
	/// 4 is the boss slot: the stage is loaded here and the fight opens in Farming. Any other index
	/// fires StartCommonFight, whose entry loads the stage and shows that enemy.
	/// </summary>
	public void LoadAndInitStage()
	{
        int stageMonsterIndex = PlayerDataMgr.Instance.currentStageMonsterIndex;

		// 如果玩家还没有基因模组, 进入挑逗模式
		if (PlayerDataMgr.Instance.GeneticUnlockCount <= 0) {
			m_isTeasingModel = true;
		}

		
        // 如果是BOSS, 进入刷图模式
		if (stageMonsterIndex + 1 == PlayerDataMgr.Instance.StageMonsterCount) {
			int stage = PlayerDataMgr.Instance.currentStage;
			fightStage.LoadStage(stage, PlayerDataMgr.Instance.EvolveLevel);
			Fire(FightMgr.Trigger.StartFarming);
		} 
		// 否则, 普通战斗
		else {
			Fire(FightMgr.Trigger.StartCommonFight);
		}
	}

	void OnEntryPreFight()
	{
	}

	/// <summary>
	/// Coming from Prestaged, DoPrestige has already loaded the stage and built the enemy, so
	/// nothing is reloaded here.
	/// </summary>
	void OnEntryCommonFight()
	{
        m_canTapEffect = true;

        // 从保存的点记录开始战斗, 不需要再次加载场景.
        if (m_lastState == State.Prestaged) {
            return;
        }

		int stage = PlayerDataMgr.Instance.currentStage;
		int stageMonsterIndex = PlayerDataMgr.Instance.currentStageMonsterIndex;
		fightStage.LoadStage(stage, PlayerDataMgr.Instance.EvolveLevel);
		fightStage.ShowEnemy(stageMonsterIndex);
        enemy = new FightRuntime(fightStage.CurrentEnemy);
        if (OnEnemyChanged != null) {
			OnEnemyChanged(fightStage.CurrentEnemy.monsterType);
		}
	}

	/// <summary>
	/// Protection is restored on each boss entry, so no hero can be knocked out until the player
	/// taps again.
	/// </summary>
	void OnEntryBossFight()
	{
		fightStage.FightBoss();
		
		enemy = new FightRuntime(fightStage.CurrentEnemy);
		if (OnEnemyChanged != null) {
			OnEnemyChanged(fightStage.CurrentEnemy.monsterType);
		}

        m_genModProtect = true;
	}

	/// <summary>
	/// After a finish move, the next enemy has already been shown, by BlackCoverCallback or by
	/// OnEnable, so this branch only shows the one-time hint.
	/// </summary>
	void OnEntryFarmingMode()
	{
		if (m_lastState == State.FinishMove) {

			// 以下代码用于在新手引导之后提示玩家.
			if (m_lastState != State.PreFight && !PlayerPrefs.HasKey(KEY_FIRST_DEFEATED_BY_BOSS)) {
				PlayerPrefs.SetInt(KEY_FIRST_DEFEATED_BY_BOSS, 1);
                MessageBox.Show(Localization.Get("FirstDefeatedByBossHint"));
			}
		} 
		// 刷图播方块之前先在场景外播好	
		else {
			// Every other entry, from PreFight or BossFight, brings in a fresh farming enemy and
			// announces it.
			fightStage.ShowNextFarmingEnemy();

			enemy = new FightRuntime(fightStage.CurrentEnemy);
			if (OnEnemyChanged != null) {
				OnEnemyChanged(fightStage.CurrentEnemy.monsterType);
			}
		}
	}

	/// <summary>
	/// The enemy plays its special and the player idles; the enemy's coming hit point then kills
	/// the player through HandleHitPoint.
	/// </summary>
	void OnEntryFinishMove()
	{
		enemy.TriggerSpecial();
		player.TriggerIdle();
        if (OnEnterFinishMove != null)
        {
            OnEnterFinishMove();
        }
	}

    void OnExitFinishMove()
    {
        m_canTapEffect = true;
    }

	/// <summary>
	/// The order matters here. The finish move freezes everything, including the boss timer. The
	/// boss timer is updated before the friend-assist check, so it keeps running during an assist.
	/// Only then is teasing or auto-attack chosen.
	/// </summary>
	void Update () {
		if (player == null || enemy == null) {
			return;
		}

		if (GetState() == State.FinishMove) {
			if (IsInvoking("TriggerTeasing")) {
				CancelInvoke("TriggerTeasing");
			}
			return;
		}

		UpdateBossTime();

		if (m_friendAssisting) {
			if (IsInvoking("TriggerTeasing")) {
				CancelInvoke("TriggerTeasing");
			}
			return;
		}

		if (m_isTeasingModel)
        {
			// 攻击播放中, 删除挑逗计划
			if (!player.IsIdle)
            {
				if (IsInvoking("TriggerTeasing")) {
					CancelInvoke("TriggerTeasing");
				}
			} 
			// 双方空闲, 开始挑逗计划
			else if (player.IsIdle && enemy.IsIdle)
            {
				if (!IsInvoking("TriggerTeasing"))
                {
					// The config holds colon-separated delays; one entry is picked at random,
					// parsed as seconds and scheduled once while nothing is pending.
					string timeStr = ChaosModule.commonParamCfg.GetString("TeasingTimes");
					string[] timeArray = timeStr.Split (':');
					int count = timeArray.Length;
					int index = RandomUtil.GetRandomInt(0 ,count);
					Invoke ("TriggerTeasing", float.Parse(timeArray [index]));
				}
			}
		}
       else
        {
            //普通播放状态下 调用随机播放
			if (player.IsIdle && enemy.IsIdle) {
				// Called on every frame where both sides are idle; each call starts an attack
				// animation, which normally takes them out of idle.
				RandomAttack ();
			}
		}
	}

	/// <summary>
	/// Cancels any RandomAttack scheduled after a be-hit so one attack is not started twice. A side
	/// whose consecutiveAttackCount has reached 1 hands the next attack to the other side. With
	/// neither count reached, a 50 in 100 roll picks the attacker, and the attacker's opponent has
	/// its count reset.
	/// </summary>
	void RandomAttack()
	{
		if (IsInvoking("RandomAttack")) {
			CancelInvoke("RandomAttack");
		}
		m_canTapEffect = true;

		SequenceCfg.Sequence sequence = ChaosModule.autoSequenceCfg.RandomSequence();
        if (sequence == null) {
            return;
        }
		
		if (player.consecutiveAttackCount >= 1f) {
			player.ResetConsecutiveAttackCount();
			enemy.AutoAttack(sequence.animationEntrance, sequence.animationCrossFadeTime);
		} else if (enemy.consecutiveAttackCount >= 1f) {
			enemy.ResetConsecutiveAttackCount();
			player.AutoAttack(sequence.animationEntrance, sequence.animationCrossFadeTime);
		} else {
			// 50%的机率是玩家播放攻击动画
			if (RandomUtil.GetRandomResult(100, 50)) {
				enemy.ResetConsecutiveAttackCount();
				player.AutoAttack(sequence.animationEntrance, sequence.animationCrossFadeTime);
			} else {
				player.ResetConsecutiveAttackCount();
				enemy.AutoAttack(sequence.animationEntrance, sequence.animationCrossFadeTime);
			}
		}
	}

	/// <summary>
	/// Called at each attack animation's hit frame. For player attacks it applies passive damage
	/// plus any assist or burst bonus, then kills the enemy or plays its be-hit. For enemy attacks
	/// it either kills the player during a finish move or, if no gate stops it, plays the player's
	/// be-hit. A last_atk tag schedules the next auto attack.
	/// </summary>
	void HandleHitPoint(bool isPlayerAttack, AttackDirection direction)
	{
		if (isPlayerAttack) {

			// An enemy already marked dead, for example after a tap finished it, only gets its
			// death animation started if one is not already playing.
			if (enemy.isDead) {
				if (!enemy.IsDeath) {
					bool isSpecial = player.IsSpecial;
					enemy.TriggerDeath(direction , isSpecial);
				}
				return;
			}

            // 必杀时只造成被动伤血 和特殊技能伤害.
            if (GetState() == State.FinishMove) {
                return;
            }

			ModifyEnemyHp(player.PassiveDamage, false);

            // 友情助攻的伤害计算方式.
            if (m_friendAssisting) {
                double multiplier = AniformSpecialModule.Instance.SpecialMgr.GetByIndex(0).EffectValue;
                float fsMultiplier = ChaosModule.commonParamCfg.GetFloat("FriendSpecialMultiplier");
                // Assist hits add ActiveDamage times FriendSpecialMultiplier, scaled by the first
                // special's effect value but never below 1. Passing isSpecial true makes a
                // critical use SpecialCriticalMultiplier.
                ModifyEnemyHp(player.ActiveDamage * fsMultiplier, true, multiplier > 1.0 ? multiplier : 1.0, true, false);
                if (OnSpecialBurstHit != null) {
                    OnSpecialBurstHit();
                }
            }
            // 自身级满播放特殊技能时的伤害计算方式.
            else if (m_playerSpecialPA && player.IsSpecial) {
                // The burst is applied on one hit point only, since the flag is cleared right
                // after.
                ModifyEnemyHp(player.ActiveDamage, true, BuffVars.Special_BurstDamage, true);
                m_playerSpecialPA = false;
                if (OnSpecialBurstHit != null) {
                    OnSpecialBurstHit();
                }
            }

            if (enemy.CurrentHP <= 0)
            {
				DoEnemyDie(direction);
			} 
            else
            {
				bool isSpecial = player.IsSpecial;
                enemy.TriggerBeHit(direction, isSpecial);

                if (player.IsTag("last_atk")) {
                    Invoke("RandomAttack", ChaosModule.commonParamCfg.GetFloat("NextAttackAfterBeHit"));
                }
			}
		} 
        else {
            
            // 必杀模式下 撞击方块也会让玩家播放死亡动画
            if (GetState() == State.FinishMove) {
                // The player's death is set here; HandleOnPlayerCoverStart and the revive handler
                // later move the fight on to farming.
                player.isDead = true;
                player.TriggerDeath(AttackDirection.E, false);
                if (OnPlayerDefeated != null) {
                    OnPlayerDefeated(enemy.aniformType);
                }
                int currentStage = PlayerDataMgr.Instance.currentStage;
                int startStage = ChaosModule.commonParamCfg.GetInt("GenticKnockoutStartStage");
                if (currentStage < startStage) {
                    return;
                }
                if (enemy.killGenModCount >= 1) {
                    return;
                }
                float baseRate = ChaosModule.commonParamCfg.GetFloat("GenmodKillRate");
                double baseReduceFactor = Formular.DoublePercentToDouble(BuffVars.SkillTree_ReduceKnockoutChance);
                // The knockout chance is the configured rate reduced by the skill-tree factor. For
                // example, a rate of 0.3 with a factor of 0.5 gives 0.15. It is rolled only from
                // GenticKnockoutStartStage on, and only while this enemy has not yet knocked out a
                // hero.
                double rate = baseRate * (1 - baseReduceFactor);
                bool result = RandomUtil.GetRandomResult((float)rate);
                if (result) {
                    KillGenMod();
                }
                return;
            }

            // 点击效果关闭 玩家视为播放动画中 不能触发接受伤害动画
            if (!m_canTapEffect) {
                return;
            }

            if (GetState() == State.BossFight) {
                // In a boss fight, every enemy hit that gets past the tap gate rolls for a hero
                // knockout, even if the special or assist checks below then discard the hit.
                TryToKillGenMod();
            }

            // 第一次被点击打中恢复速度
            player.TapSpeedRecover();

			// 特殊技能播放中 不接受伤害.
			if (m_playerSpecialPA) {
				return;
			}

            // 助攻中 不接受伤害.
            if (m_friendAssisting) {
                return;
            }

			// 接受敌方伤害
			player.TriggerBeHit(direction, enemy.IsSpecial);

			if (enemy.IsTag("last_atk")) {
				Invoke("RandomAttack",ChaosModule.commonParamCfg.GetFloat("NextAttackAfterBeHit"));
			}
        }
	}

    /// <summary>
    /// fastKill selects the fast-kill animation; the order sets death, notifies, then marks isDead
    /// before drops, so listeners of OnEnemyDead still see the enemy as alive.
    /// </summary>
    void DoEnemyDie(AttackDirection direction, bool fastKill = false)
    {
        if (fastKill)
        {
            enemy.TriggerFastKilled(direction);
        }
        else
        {
            enemy.TriggerDeath(direction, m_playerSpecialPA);
        }
        NotifyEnemyDead(enemy.aniformType);
        enemy.isDead = true;

        // Every kill drops soft currency for the current stage and enemy type, whether it came
        // from a normal death or a fast kill.
        if (OnSoftCurrencyDroped != null)
        {
            OnSoftCurrencyDroped(Formular.SoftCurrencyDrop(PlayerDataMgr.Instance.currentStage, enemy.aniformType), DropReason.EnemyDefeated);
        }

        if (GetState() == State.BossFight)
        {
            int startStage = ChaosModule.commonParamCfg.GetInt("ChampionDropChipsStartStage");
            int intervalStage = ChaosModule.commonParamCfg.GetInt("ChampionDropChipsInterval");
            int currentStage = PlayerDataMgr.Instance.currentStage;
            // Boss kills drop DNA from ChampionDropChipsStartStage on, at multiples of the
            // interval. With start 10 and interval 5, stages 10, 15 and 20 drop, while stage 12
            // does not. The interval must not be zero, because integer modulo by zero throws.
            if (currentStage >= startStage && currentStage % intervalStage == 0)
            {
                int dnaDropped = Formular.CalculateChampionDroppedDNA();
                if (OnDNADropped != null)
                {
                    OnDNADropped(dnaDropped);
                }
            }
        }
    }

	//　伤血效果回调
	void ModifyEnemyHp(double damage, bool isTapDamage,double damageScale=1 , bool isSpecial = false, bool noCritical = false)
	{
		if (enemy.aniformType == AniformType.EnemyBoss || enemy.aniformType == AniformType.EnemyChampion) {
			double percent = Formular.DoublePercentToDouble(BuffVars.Genetic_GMDamageOnBoss);
			damage *= (1 + percent);
		}

		// 暴击
		bool isCrit = RandomUtil.GetRandomResult(player.CriticalHitChance);
		if (noCritical) {
			isCrit = false;
		}
		if (isCrit && isTapDamage) {
			if (!isSpecial) {
				damage *= player.CriticalHitDamageRate;
			} else {
				float factor = ChaosModule.commonParamCfg.GetFloat("SpecialCriticalMultiplier");
				damage *= factor;
			}
		}

		// 特殊技能
		damage *= damageScale;

		double oldHp = enemy.CurrentHP;
		enemy.ModifyHp (-damage);

		if (OnEnemyHpModified != null) {
			OnEnemyHpModified (oldHp, enemy.CurrentHP, damage);
		}

		if (isTapDamage && OnEnemyTapDamaged != null) {
			OnEnemyTapDamaged (damage , isCrit, isSpecial);
		}
	}

	/// <summary>
	/// A player death only restores the tap speed; an enemy death advances to the next enemy.
	/// </summary>
	void HandleOnDeathAnimationComplete(bool isPlayer)
	{

        player.TapSpeedRecover();
        if (isPlayer) {
            return;
        }

        NextEnemy();
	}

    /// <summary>
    /// Only during a finish move: it starts the black cover and hides the player and enemy half a
    /// second later, while the cover callback brings in the next farming enemy and revives the
    /// player.
    /// </summary>
    void HandleOnPlayerCoverStart()
    {
        if (GetState() == State.FinishMove)
        {
            FightInfo.Instance.BlackCoverEffect(BlackCoverCallback);
            Invoke("HideCurrentEnemy", 0.5f);
        }
    }

    void HideCurrentEnemy ()
    {
        fightStage.playerStageMgr.HidePlayer();
        fightStage.DisappearCurrentEnemy();
    }

    void BlackCoverCallback()
    {
        fightStage.ShowNextFarmingEnemy();
        enemy = new FightRuntime(fightStage.CurrentEnemy);
        if (OnEnemyChanged != null) {
            OnEnemyChanged(fightStage.CurrentEnemy.monsterType);
        }
        fightStage.playerStageMgr.ShowPlayer();
        player.Revive();
    }

    /// <summary>
    /// Moves on after an enemy death, depending on the state. CommonFight increments the saved
    /// index and switches to the boss once fightStage's index is at or past StageMonsterCount - 2,
    /// checked before fightStage.NextEnemy advances it; with a count of 5, killing the enemy at
    /// index 3 fires StartBossFight. BossFight moves to the next stage, and Farming shows another
    /// farming enemy without touching progress.
    /// </summary>
    void NextEnemy()
    {
        switch (GetState ())
        {
            case State.CommonFight:
                PlayerDataMgr.Instance.currentStageMonsterIndex++;
                if(fightStage.currentEnemyIndex >= PlayerDataMgr.Instance.StageMonsterCount - 2)//最后两个释放BOSS战
                {
                    Fire(Trigger.StartBossFight);
                    return;
                }
                break;
            case State.BossFight:
                NextStage();
                return;

            case State.Farming:
                fightStage.ShowNextFarmingEnemy();
                enemy = new FightRuntime(fightStage.CurrentEnemy);
                if (OnEnemyChanged != null) {
                    OnEnemyChanged(fightStage.CurrentEnemy.monsterType);
                }
                return;
            default:
                break;
        }
        fightStage.NextEnemy();
        enemy = new FightRuntime(fightStage.CurrentEnemy);
        if (OnEnemyChanged != null) {
            OnEnemyChanged(fightStage.CurrentEnemy.monsterType);
        }
	}

	/// <summary>
	/// At MaxStage this shows a hint whose callback fires StartFarming. Otherwise the stage
	/// advances and the monster index resets. Stages 6, 11, 16 and so on (quotient by 5 above 0 and
	/// remainder 1) play the champion victory, save and change the arena after
	/// ChampionDefeatedEffectTime; stage 1 is excluded because 1 / 5 is 0. All other stages fire
	/// StartCommonFight at once.
	/// </summary>
	void NextStage()
	{
        int maxStage = ChaosModule.commonParamCfg.GetInt("MaxStage");
        if (PlayerDataMgr.Instance.currentStage >= maxStage) {
            MessageBox.Show(Localization.Get("HintMaxStage"), HandleOnMaxStageCallback);
            return;
        }

		PlayerDataMgr.Instance.currentStage++;
		PlayerDataMgr.Instance.currentStageMonsterIndex = 0;
	
		if (PlayerDataMgr.Instance.currentStage / 5 > 0 && PlayerDataMgr.Instance.currentStage % 5 == 1)
		{   
			float time = ChaosModule.commonParamCfg.GetFloat ("ChampionDefeatedEffectTime");
			player.TriggerVictoryChampion ();
			LoadSaveModule.Instance.Save ();
			Invoke ("ChangeArena" , time);
		} else {
			Fire(Trigger.StartCommonFight);
			if (OnStageChanged != null) {
				OnStageChanged ();
			}
		}
	}

	/// <summary>
	/// Starts a chain of steps: the switch effect calls back ChangeArenaUIFinished, then
	/// ClostStageSwitchSEffect runs 0.5 s later, then CloseStageSwitchEffect runs after another 0.5
	/// s. While ChangeArena is pending, tap attacks are refused, and StartReloadFightByPrestige
	/// cancels it.
	/// </summary>
	void ChangeArena()
	{
		int stage = PlayerDataMgr.Instance.currentStage;
		ArenaPrototype ap = ChaosModule.stageCfg.GetArenaByStage(stage);
		FightInfo.Instance.StartSwitchStageEffect(ap, ChangeArenaUIFinished);
	}

	void ChangeArenaUIFinished()
	{
		Invoke ("ClostStageSwitchSEffect" , 0.5f);
    }
    

    void ClostStageSwitchSEffect()
    {
        // If the state no longer permits StartCommonFight, for example because the fight went to
        // Farming during the effect, only the effect is closed and the stage change is not
        // announced.
        if (!Can(Trigger.StartCommonFight))
        {
            FightInfo.Instance.CloseStageSwitchEffect();
        }
        else
        {
            Fire(Trigger.StartCommonFight);
            fightStage.UpdateArena(false);
            Invoke("CloseStageSwitchEffect",0.5f);
        }
	}

	void CloseStageSwitchEffect()
	{
        if (OnStageChanged != null) {
            OnStageChanged();
        }
        FightInfo.Instance.CloseStageSwitchEffect();
    }

    public void EnableTouch() {
        disableTouch = false;
    }

    public void DisableTouch()
    {
        disableTouch = true;
    }

    public bool IsTouchEnabled {
        get {
            return !disableTouch;
        }
    }
    /// <summary>
    /// During a finish move a tap only animates and deals no damage. Otherwise a living enemy takes
    /// ActiveDamage as tap damage; taps without an effect cannot be critical. Tap-gold currency
    /// drops on effect taps even when the enemy is already dead. Every tap that gets this far
    /// clears the knockout protection.
    /// </summary>
    void HandleOnFingerTouched(bool playEffect)
	{
        if (disableTouch) {
            return;
        }

		if (GetState () == State.FinishMove)
        {
			TriggerTapHit ();
            return;
		}

		if (enemy == null) {
			return;
		}

        if (!enemy.isDead)
        {
            if (!playEffect)
            {
                ModifyEnemyHp(player.ActiveDamage, true, 1.0, false, true);
            }
            else
            {
                ModifyEnemyHp(player.ActiveDamage, true, 1.0);
            }
        }

		if (m_tapGoldMode && playEffect && OnSoftCurrencyDroped != null) {
            double softCurrencyDrop = Formular.TapGoldDrop(PlayerDataMgr.Instance.currentStage, enemy.aniformType);
            OnSoftCurrencyDroped(softCurrencyDrop, DropReason.TapGoldSpecial);
		}

        TriggerTapHit();
        m_genModProtect = false;
	}

    /// <summary>
    /// Re-arms tapping and restores the animation speed that UpdateTapHitSpeed changed.
    /// </summary>
    void HandleOnTapHitAnimationComplete()
    {
        player.TapSpeedRecover();
        m_canTapEffect = true;
    }

    /// <summary>
    /// An idle player always re-arms tapping. After that, a tap animation in progress, a burst
    /// special, a pending arena change or a friend assist each block the attack. A started tap
    /// disarms tapping until HandleOnTapHitAnimationComplete runs or the player is idle again.
    /// </summary>
    void TriggerTapHit()
    {
        if (player.isDead) {
            return;
        }

		if (player.IsIdle) {
			m_canTapEffect = true;
		}

		if (!m_canTapEffect) {
			return;
		}

		if (m_playerSpecialPA) {
			return;
		}

		if (IsInvoking ("ChangeArena")) {
			return;
		}

        if (m_friendAssisting) {
            return;
        }

		SequenceCfg.Sequence sequence = ChaosModule.tapSequenceCfg.RandomSequence();
        if (sequence == null) {
            return;
        }
		UpdateTapHitSpeed();
		player.TapAttack(sequence.animationEntrance, sequence.animationCrossFadeTime);
        m_canTapEffect = false;
    }

	/// <summary>
	/// Maps touch speed linearly so that the down limit gives speedMin and the up limit gives
	/// speedMax, clamped to that range. With min 1, max 2, down 2 and up 6, k is 0.25 and b is 0.5:
	/// a touch speed of 4 gives 1.5, and 10 gives 3, clamped to 2. The two limits must differ.
	/// </summary>
	void UpdateTapHitSpeed()
	{	
		float v = TouchNotifier.touchSpeed;
		
		float speedMax = ChaosModule.commonParamCfg.GetFloat("TapAnimationSpeedMax");
		float speedMin = ChaosModule.commonParamCfg.GetFloat("TapAnimationSpeedMin");
		float touchSpeedDownLimit = ChaosModule.commonParamCfg.GetFloat ("TapAnimationTouchSpeedDownLimit");
		float touchSpeedUpLimit = ChaosModule.commonParamCfg.GetFloat ("TapAnimationTouchSpeedUpLimit");
		float speed = 1;
		
		float k = (speedMax - speedMin) / (touchSpeedUpLimit - touchSpeedDownLimit);
		float b = speedMax - k * touchSpeedUpLimit;
		
		speed = v * k + b;
		
		if (speed > speedMax) {
			speed = speedMax;
		}
		
		if (speed < speedMin) {
			speed = speedMin;
		}

		player.ChangeSpeed(speed);
	}
	
	/// <summary>
	/// BossTime is used as a deadline on the Time.time clock. When time runs out, the finish move
	/// is triggered; because Update stops calling this in FinishMove, it fires only once.
	/// </summary>
	void UpdateBossTime()
	{
		if (GetState () == State.BossFight) {
            if (enemy.isDead) {
                return;
            }

			m_bossTimeLeft = enemy.BossTime - Time.time;
			float bossTime = PlayerDataMgr.Instance.BossFightTimeLimit;
			// Fury rises from 0 to 1 as time runs out; with a 30 s limit and 12 s left, timeLeftRatio is
			// 0.4 and the fury sent is 0.6.
			float timeLeftRatio = m_bossTimeLeft / bossTime;
			if (OnUpdateBossFury != null) {
				OnUpdateBossFury (1f - timeLeftRatio);
			}
			// Boss Time Out
			if (m_bossTimeLeft <= 0) {
				TriggerFinishMove ();
			}
		}
	}

	/// <summary>
	/// The current enemy is hidden in every state, but the switch to farming happens only from a
	/// boss fight.
	/// </summary>
	public void TriggerFarmingMode()
	{
		fightStage.DisappearCurrentEnemy ();
        if (GetState() != State.BossFight) {
            return;
        }
		fightStage.enemyStageMgr.ResetEnemyRoots ();
		Fire(Trigger.StartFarming);
	}

	/// <summary>
	/// Only Farming leads to a boss fight here; other states are ignored.
	/// </summary>
	public void TriggerBossFight()
	{
        if (GetState() != State.Farming) {
            return;
        }
		fightStage.DisappearCurrentEnemy ();
		Fire(Trigger.StartBossFight);
	}

    //	玩家主动触发
	public void TriggerFinishMove()
	{
		Fire(Trigger.StartFinishMove);
	}

	#region State Machine

	/// <summary>
	/// m_lastState is written before the transition so that entry and exit handlers see the
	/// previous state. It is overwritten even if the trigger is rejected.
	/// </summary>
	void Fire(Trigger trigger)
	{
        m_lastState = GetState();
		m_sm.Fire(trigger);
	}

	bool Can(Trigger trigger)
	{
		return m_sm.CanFire(trigger);
	}

	public State GetState()
	{
		return m_sm.State;
	}

	#endregion

	#region skill
	/// <summary>
	/// Rebuilds the player model and runtime; the enemy and the fight state are left as they are.
	/// </summary>
	public void ChangePlayer()
	{
		fightStage.playerStageMgr.KillPlayer ();
		fightStage.playerStageMgr.LoadPlayer();
		player = new FightRuntime(PlayerDataMgr.Instance.PlayerMonster);
	}

	/// <summary>
	/// The lottery player is removed now. After 6 s a white background is shown and the runtime is
	/// rebuilt, and the model is loaded 0.15 s after that.
	/// </summary>
	public void ChangeLotteryPlayer()
	{
        Invoke("InvokeChangeLotteryPlayer", 6f);
		LotteryModule.Instance.lotteryMgr.KillPlayer();
	}

	void InvokeChangeLotteryPlayer()
	{
        UILottery.Instance.ShowWhiteBg();
        Invoke("InvokeShowLotterPlayer", 0.15f);
		player = new FightRuntime(PlayerDataMgr.Instance.PlayerMonster);
	}

    void InvokeShowLotterPlayer()
    {
		LotteryModule.Instance.lotteryMgr.LoadPlayer();
    }
	#endregion

	/// <summary>
	/// A revive ends the finish move, which is the only state that reaches this with a dead player,
	/// and resumes farming.
	/// </summary>
	void HandleOnPlayerRevive()
	{
		player.isDead = false;
		Fire(Trigger.StartFarming);
	}

	/// <summary>
	/// The enemy plays a tap attack from the teasing sequence pool. Tapping is re-armed so that the
	/// enemy's hit point passes HandleHitPoint's tap gate and lands on the player.
	/// </summary>
	void TriggerTeasing ()
	{
		if (enemy.isDead) {
			return;
		}
		SequenceCfg.Sequence sequence = ChaosModule.autoSequenceCfg.RandomSequence(1);
        if (sequence == null) {
            return;
        }
		m_canTapEffect = true;
		enemy.TapAttack (sequence.animationEntrance,sequence.animationCrossFadeTime);
	}

	/// <summary>
	/// Recomputes active damage and broadcasts it; every buff, level, skill and goods event below
	/// funnels through here.
	/// </summary>
	public void UpdatePlayerDamage()//更新玩家伤害值
	{
        if (player == null) {
            return;
        }
		player.UpdateActiveDamage();

		if (OnActiveDamageUpdated != null) {
			OnActiveDamageUpdated(player.ActiveDamage);
		}
	}

	void HandleonMonsterLevelUp (int arg1, double arg3)
	{
		UpdatePlayerDamage ();
	}

    void HandleonSkillLevelUp(Skill.Category skillCategory, int skillNodeId, int levelFrom, int levelTo)
    {
        UpdatePlayerDamage();
    }

    void HandleonSkillTreeReset(Skill.Category category)
    {
        UpdatePlayerDamage();
    }

    /// <summary>
    /// A constant-damage special stops the auto-tapper it started. The lookup goes through
    /// AniformSpecialModule even for drone specials, so their ids must resolve there.
    /// </summary>
    void HandleonSpecialActiveEnd(int specialId)
    {
        AniformSpecial special = AniformSpecialModule.Instance.SpecialMgr.GetById(specialId);

		if (special.Prototype.effectType == AniformSpecial.EffectType.BurstDamage) {
        } else if (special.Prototype.effectType == AniformSpecial.EffectType.ConstantDamage) {
            TouchMachine.Stop();
        }

        UpdatePlayerDamage();
    }

    public bool IsPlaySpecial {
        get {
            return m_playerSpecialPA;
        }
    }

    /// <summary>
    /// A burst special arms m_playerSpecialPA so the next player hit point deals burst damage. A
    /// constant-damage special runs the auto-tapper at 1 / Special_ConstantDamage seconds per tap;
    /// for example, a value of 5 gives a tap every 0.2 s.
    /// </summary>
    void HandleonSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime)
    {
        AniformSpecial special = AniformSpecialModule.Instance.SpecialMgr.GetById(specialId);
        if (special.Prototype.effectType == AniformSpecial.EffectType.BurstDamage)
        {
            player.TapSpeedRecover();
            player.TriggerSpecial();
			m_playerSpecialPA = true;
		} 
		else if (special.Prototype.effectType == AniformSpecial.EffectType.ConstantDamage)
		{
			double cd = 1 / BuffVars.Special_ConstantDamage;
			TouchMachine.Work ((float)cd, TouchMachine.TriggerType.Special);
		}

        {
            UpdatePlayerDamage();
        }
    }

    void HandleonHeroSkillUnlock(int arg1, int arg2)
    {
        UpdatePlayerDamage();
    }

    /// <summary>
    /// Any hero level-up also ends teasing mode for good, until prestige sets it again.
    /// </summary>
    void HandleonHeroLevelUp(int arg1, int arg2, int arg3)
    {
        UpdatePlayerDamage();

        m_isTeasingModel = false;
    }

	/// <summary>
	/// Goods and specials share this one flag, so the end of either one stops tap-gold drops.
	/// </summary>
	void HandleonTapGoldEnd()
	{
		m_tapGoldMode = false;
	}

	void HandleonTapGoldBegin()
	{
		m_tapGoldMode = true;
	}

    void HandleonGoodsUseStatusChanged()
    {
        UpdatePlayerDamage();
    }

    void HandleonMissionStageChanged()
    {
        UpdatePlayerDamage();
    }

    void HandleOnEffectBegin(GameEffect effect)
    {
        UpdatePlayerDamage();
    }

    void HandleOnEffectEnd(GameEffect effect)
    {
        UpdatePlayerDamage();
    }

    void HandleonTotalEarnedChipsChanged()
    {
        UpdatePlayerDamage();
    }

	void ForcePlayerToIdle()
	{
		player.ToIdle(0.4f);
	}

	/// <summary>
	/// The knockout chance grows with the time already spent on the boss. With a 30 s limit and 12
	/// s left, 18 s have passed, giving 0.6; a base of 0.1 and no reduction then give 0.06. Enemies
	/// that are neither boss nor champion get a base of 0, so a chance of 0.
	/// </summary>
	void TryToKillGenMod ()
	{
        if (GetState() != State.BossFight) {
            return;
        }
		if (enemy.killGenModCount >= 1) {
			return;
		}

		int currentStage = PlayerDataMgr.Instance.currentStage;
		int startStage = ChaosModule.commonParamCfg.GetInt("GenticKnockoutStartStage");
		if (currentStage < startStage) {
			return;
		}

		float maxTime = PlayerDataMgr.Instance.BossFightTimeLimit;
		float killedTime = maxTime - m_bossTimeLeft;
		
		float baseRate = 0f;
		if (enemy.aniformType == AniformType.EnemyBoss) {
			baseRate = BaseTypeChanceOnBoss;
		} else if (enemy.aniformType == AniformType.EnemyChampion) {
			baseRate = BastTypeChanceOnChampion;
		}
		
		double baseReduceFactor = Formular.DoublePercentToDouble(BuffVars.SkillTree_ReduceKnockoutChance);
		double rate = killedTime / maxTime * baseRate * (1 - baseReduceFactor);
		
		bool result = RandomUtil.GetRandomResult((float)rate);
        
		if (result) {
			KillGenMod();
		}
	}

	/// <summary>
	/// No knockout happens while protection is on or once dead heroes reach half the unlocked
	/// count, using integer division. With 5 unlocked, the limit is 2; with 1 unlocked, the limit
	/// is 0, so no knockout ever happens. The per-enemy count rises only on a successful kill.
	/// </summary>
	void KillGenMod ()
	{
		if (m_genModProtect) {
			return;
		}

		if (HeroModule.Instance.HeroMgr.GetDeadHeroCount () >= HeroModule.Instance.HeroMgr.GetUnlockedHeroCount () / 2) {
			return;
		}

		bool killRet = HeroModule.Instance.HeroMgr.KillHeroRandomly ();

		if (killRet) {
			enemy.killGenModCount++;
		}
	}

	/// <summary>
	/// Read from the config on every access, so config changes take effect on the next roll.
	/// </summary>
	public float BaseTypeChanceOnBoss
	{
		get{
			return ChaosModule.commonParamCfg.GetFloat("BaseTypeChanceOnBoss");
		}
	}

	public float BastTypeChanceOnChampion
	{
		get{
			return ChaosModule.commonParamCfg.GetFloat("BaseTypeChanceOnChampion");
		}
	}

    /// <summary>
    /// 重载因突变而重置的战斗
    /// 调用该方法后所有Setup Prestige的人应该知道该怎么做.
    /// </summary>
    public void StartReloadFightByPrestige()
    {
        player = new FightRuntime(PlayerDataMgr.Instance.PlayerMonster);
        fightStage.DisappearCurrentEnemy();

        if (IsInvoking("ChangeArena")) {
            CancelInvoke("ChangeArena");
        }

        if (OnStageChanged != null) {
            OnStageChanged();
        }

        m_isTeasingModel = true;

        Fire(Trigger.Prestige);
    }

    void HandleOnMoveIntoFightScene()
    {
    }

	private void NotifyEnemyDead(AniformType type)
	{
		if (OnEnemyDead != null) {
			OnEnemyDead (type);
		}
	}

    /// <summary>
    /// 友情助攻
    /// </summary>
    public static bool IsFriendAssisting()
    {
        return m_friendAssisting;
    }

    /// <summary>
    /// While the flag is set, Update stops auto attacks and teasing, taps deal damage but do not
    /// animate, enemy hits are ignored, and each player hit point adds assist damage.
    /// </summary>
    public void TriggerFriendAssist()
    {
        m_friendAssisting = true;
        player.TriggerPlayerJumpOut();
        UIFriendTab.ResetLocalFriendAssistId();
        if (OnFriendAssistedStart != null) {
            OnFriendAssistedStart();
        }
    }

    /// <summary>
    /// The player's jump-out completing starts the friend; the friend's completion brings the
    /// player back in, and the assist ends one second later.
    /// </summary>
    void HandleOnJumpOutComplete(bool isFriend)
    {
        if (!m_friendAssisting) {
            return;
        }

        // player jump out
        if (!isFriend)
        {
            AnimationController.TriggerFriendAssist();
        }
        // player jump in
        else
        {
            player.TriggerPlayerJumpIn();
            Invoke("NotifyFriendAssistEnd", 1f);
        }
    }

    void NotifyFriendAssistEnd()
    {
        m_friendAssisting = false;
        if (OnFriendAssistedEnd != null) {
            OnFriendAssistedEnd();
        }
    }

    /// <summary>
    /// 快速击杀敌人
    /// </summary>
    public void FastKillEnemyWithVFX()
    {
        if (OnPreFastKill != null) {
            OnPreFastKill();
        }

        if (IsInvoking("FastKillEnemy")) {
            CancelInvoke("FastKillEnemy");
        }
        Invoke("FastKillEnemy",ChaosModule.commonParamCfg.GetFloat("FastKillVFXTime"));
    }

    /// <summary>
    /// Removes the full TotalHP as non-tap damage, so it is never critical, then kills the enemy
    /// with the fast-kill animation. OnFastKilled is raised even if the enemy was already dead, and
    /// any pending auto attack is dropped.
    /// </summary>
    void FastKillEnemy()
    {
        if (!enemy.isDead)
        {
            ModifyEnemyHp(enemy.TotalHP, false);
            DoEnemyDie(AttackDirection.E, true);
        }
        if (OnFastKilled != null) {
            OnFastKilled();
        }
        if (IsInvoking("RandomAttack")) {
            CancelInvoke("RandomAttack");
        }
    }

    /// <summary>
    /// Clears the burst flag even if the burst hit point never landed, so a burst cannot carry
    /// over.
    /// </summary>
    void HandleOnSpecialAnimComplete(bool isPlayer)
    {
        if (isPlayer) {
            m_playerSpecialPA = false;
        }
    }

    void HandleOnMaxStageCallback()
    {
        Fire(FightMgr.Trigger.StartFarming);
    }

    /// <summary>
    /// A coroutine: the stage and index are captured before the asynchronous load, then the saved
    /// enemy is shown and StartCommonFight is fired. Since the last state is Prestaged,
    /// OnEntryCommonFight does not load again. The callback runs last.
    /// </summary>
    public IEnumerator DoPrestige(System.Action callback)
    {
        int currentStage = PlayerDataMgr.Instance.currentStage;
        int currentStageMonsterIndex = PlayerDataMgr.Instance.currentStageMonsterIndex;

        yield return StartCoroutine(fightStage.CoroutineLoadStage(currentStage, PlayerDataMgr.Instance.EvolveLevel));

        fightStage.ShowEnemy(currentStageMonsterIndex);

        enemy = new FightRuntime(fightStage.CurrentEnemy);
        if (OnEnemyChanged != null)
        {
            OnEnemyChanged(fightStage.CurrentEnemy.monsterType);
        }

        Fire(Trigger.StartCommonFight);

        if (callback != null) {
            callback();
        }
    }

    /// <summary>
    /// On resume, a boss fight falls back to farming only if more than 60 s of real time have
    /// passed since the last pause. Before any pause the stored time is 0, so resumes in the first
    /// minute after startup are ignored.
    /// </summary>
    void HandleOnGamePause(bool paused)
    {
        if (!paused)//从后台返回
        {
            // 两次暂停时间在一分钟以内 每防止进入必杀模式
            if ((Time.realtimeSinceStartup - m_lastGamePauseTime) <= 60) {
                return;
            }

            if (GetState() == State.BossFight) {
                fightStage.DisappearCurrentEnemy();
                Fire(Trigger.StartFarming);
            }
        }
        else
        {
            m_lastGamePauseTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// HideStage and ShowStage call OnDisable and OnEnable directly, so the handlers and OnEnable's
    /// recovery of unfinished fights run without the component itself being toggled.
    /// </summary>
    public void HideStage()
    {
        OnDisable();
        fightStage.HideStage();
    }

    public void ShowStage()
    {
        OnEnable();
        fightStage.ShowStage();
    }

    public bool FriendAssisting
    {
        get
        {
            return m_friendAssisting;
        }
    }
}
