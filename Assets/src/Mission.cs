/*
 * Tracks one mission's progress as a zero-based stage index and a running value measured against
 * the prototype's goal for that stage. StartListenEvents subscribes at most one handler, chosen by
 * mission type, to a static game event. Each handler filters what it receives and passes either an
 * increment or an absolute value to SetAndCheckGoalWithDirectValue. That method stores and clamps
 * the value and raises the shared static status and goal-achieved events. AskReward pays the
 * current stage, adds its buff and advances the stage, while AddEffects re-adds buffs for claimed
 * stages; SetData and ToData move state through the nested Data record.
 */
using System;
using UnityEngine;

public class Mission
{
	/// <summary>
	/// Source of goals, rewards, buffs, icon and mission type; assigned only in the constructor.
	/// </summary>
	private MissionPrototype m_prototype;
	/// <summary>
	/// Number of stages already claimed, which is also the index of the stage being worked on;
	/// equal to maxStage once the mission is over.
	/// </summary>
	private int m_curStage;
	/// <summary>
	/// For ReachStage and HighestTotalGMDPS this is the highest value seen; for the other types it
	/// is a running total. It is kept across stages and capped at the final stage's goal.
	/// </summary>
	private double m_curValue;

	public Mission(MissionPrototype prototype)
	{
		m_prototype = prototype;

		// Starting at 1 means HandleOnReachStage only moves the value when the player reaches a
		// stage above the first.
		if (m_prototype.missionType == MissionType.ReachStage)
		{
			m_curValue = 1;
		}
	}

	public int MissionId { get { return m_prototype.missionId; } }

	// UI methods
	public string GetCurIcon() 
	{ 
		// GetIcon clamps the stage, so a finished mission (stage == maxStage) still shows its last
		// icon.
		string curIcon = m_prototype.GetIcon(m_curStage);
		return curIcon;
	}

	public double GetCurGoal()
	{
		// Once the mission is over, GetGoal returns the final stage's goal rather than indexing
		// past the array.
		double curGoal = m_prototype.GetGoal(m_curStage);
		return curGoal;
	}

	public double GetCurReward()
	{
		double curReward = m_prototype.GetReward(m_curStage);
		return curReward;
	}

	public int GetMaxStage()
	{
		int maxStage = m_prototype.maxStage;
		return maxStage;
	}
	
	public string GetCurFormatedLocalizedDesc()
	{
		double curGoal = GetCurGoal();
		// The localized description is used as a format string, with the current goal filling {0}.
		string formatedLocalText = string.Format(m_prototype.localizedDesc, curGoal);
		return formatedLocalText;
	}

	public override string ToString()
	{
		string curValueString = GameParse.UnitStringFromDouble(GetCurValue());
		string curGoalString = GameParse.UnitStringFromDouble(GetCurGoal());
		string text = string.Format("Mission[{0}]: stage={1}/{2}, value={3}/{4}",
			MissionId, GetCurStage(), GetMaxStage(), curValueString, curGoalString
			);
		return text;
	}
	
	public double GetCurValue()
	{
		return m_curValue;
	}

	public int GetCurStage()
	{
		return m_curStage;
	}

	/// <summary>
	/// These events are static and shared by every mission; goal-achieved passes the stage index
	/// whose goal was reached.
	/// </summary>
	public static event Action<int> onMissionGoalAchieved;
	public static event Action onMissionStatusChanged;
	public static event Action onMissionStageChanged;

	// public methods
	public void StartListenEvents()
	{
		// Pairs with StopListenEvents. Each call adds another subscription, so calling it twice
		// without a stop makes every event count twice. Types not listed here get no handler.
		switch (m_prototype.missionType)
		{
		case MissionType.KillAniforms:
			FightMgr.OnEnemyDead += HandleOnKillAniforms;
			break;
		case MissionType.CollectTotalCredits:
			GameEconomic.onEconomicUpdate += HandleOnCollectTotalCredits;
			break;
		case MissionType.ReachStage:
			FightMgr.OnStageChanged += HandleOnReachStage;
			break;
		case MissionType.CollectChips:
			GameEconomic.onEconomicUpdate += HandleOnCollectChips;
			break;
		case MissionType.RecordTotalDPS:
			FightMgr.OnEnemyHpModified += HandleOnRecordTotalDPS;
			break;
		case MissionType.KillChampions:
			FightMgr.OnEnemyDead += HandleOnKillChampions;
			break;
		case MissionType.RecordTaps:
			TouchNotifier.OnFingerTouched += HandleOnRecordTaps;
			break;
		case MissionType.Prestige:
			UILottery.onPrestigeFinish += HandleOnPrestige;
			break;
		case MissionType.TapDrones:
			FightDropController.onDronBoom += HandleOnTapDrones;
			break;
		case MissionType.CriticalHits:
			FightMgr.OnEnemyTapDamaged += HandleOnCriticalHits;
			break;
		case MissionType.KillHighValueTargets:
			FightMgr.OnEnemyDead += HandleOnKillHighValueTargets;						
			break;
		case MissionType.HighestTotalGMDPS:
			Hero.onHeroTotalDPSChanged += HandleOnHighestTotalGMDPS;
			break;
		default:
			break;
		}
	}

	public void StopListenEvents()
	{
		// Must mirror the switch in StartListenEvents, so that each handler is removed from the
		// same event it was added to.
		switch (m_prototype.missionType)
		{
		case MissionType.KillAniforms:
			FightMgr.OnEnemyDead -= HandleOnKillAniforms;
			break;
		case MissionType.CollectTotalCredits:
			GameEconomic.onEconomicUpdate -= HandleOnCollectTotalCredits;
			break;
		case MissionType.ReachStage:
			FightMgr.OnStageChanged -= HandleOnReachStage;
			break;
		case MissionType.CollectChips:
			GameEconomic.onEconomicUpdate -= HandleOnCollectChips;
			break;
		case MissionType.RecordTotalDPS:
			FightMgr.OnEnemyHpModified -= HandleOnRecordTotalDPS;
			break;
		case MissionType.KillChampions:
			FightMgr.OnEnemyDead -= HandleOnKillChampions;
			break;
		case MissionType.RecordTaps:
			TouchNotifier.OnFingerTouched -= HandleOnRecordTaps;
			break;
		case MissionType.Prestige:
			UILottery.onPrestigeFinish -= HandleOnPrestige;
			break;
		case MissionType.TapDrones:
			FightDropController.onDronBoom -= HandleOnTapDrones;
			break;
		case MissionType.CriticalHits:
			FightMgr.OnEnemyTapDamaged -= HandleOnCriticalHits;
			break;
		case MissionType.KillHighValueTargets:
			FightMgr.OnEnemyDead -= HandleOnKillHighValueTargets;						
			break;
		case MissionType.HighestTotalGMDPS:
			Hero.onHeroTotalDPSChanged -= HandleOnHighestTotalGMDPS;
			break;
		default:
			break;
		}
	}

	// callback methods
	void HandleOnKillAniforms(AniformType aniformType)
	{
		// Every enemy death counts here, whatever its type.
		SetAndCheckGoalWithAddedValue(1);
	}

	void HandleOnKillChampions(AniformType aniformType)
	{
		if (AniformType.EnemyChampion != aniformType)
			return;

		SetAndCheckGoalWithAddedValue(1);
	}

	void HandleOnKillHighValueTargets(AniformType aniformType)
	{
		if (AniformType.EnemyChest != aniformType)
			return;
		
		SetAndCheckGoalWithAddedValue(1);
	}

	void HandleOnCollectTotalCredits(EconomicType type, double oldValue, double currentValue)
	{
		if (EconomicType.Gold != type)
			return;
		
		// Only increases count, so spending gold never lowers progress and the value totals gold
		// earned. For example, 100→250 adds 150, while 250→80 adds nothing.
		if (currentValue <= oldValue)
			return;

		double addedValue = currentValue - oldValue;
		SetAndCheckGoalWithAddedValue(addedValue);
	}

	void HandleOnCollectChips(EconomicType type, double oldValue, double currentValue)
	{
		if (EconomicType.DNA != type)
			return;
		
		if (currentValue <= oldValue)
			return;
		
		double addedValue = currentValue - oldValue;
		SetAndCheckGoalWithAddedValue(addedValue);
	}

	void HandleOnReachStage()
	{
		// The new stage is read from player data because the event carries no argument; since this
		// value is absolute, only a stage higher than the one stored moves progress.
		int curStage = PlayerDataMgr.Instance.currentStage;
		
		if (curStage <= m_curValue)
			return;

		SetAndCheckGoalWithDirectValue(curStage);
	}

	void HandleOnRecordTaps(bool playEffect)
	{
		// Only touches reported with playEffect set count as taps.
		if (!playEffect)
			return;
		
		SetAndCheckGoalWithAddedValue(1);
	}

	void HandleOnCriticalHits(double damage, bool critical, bool isSpecial)
	{
		if (!critical)
			return;
		
		SetAndCheckGoalWithAddedValue(1);
	}

	void HandleOnRecordTotalDPS(double from, double newHp, double damage)
	{
		// Each hit's damage is added, so the value is cumulative damage dealt.
		SetAndCheckGoalWithAddedValue(damage);
	}

	void HandleOnPrestige(string prestigeMonsterId)
	{
		SetAndCheckGoalWithAddedValue(1);
	}

	void HandleOnTapDrones()
	{
		SetAndCheckGoalWithAddedValue(1);
	}

	void HandleOnHighestTotalGMDPS(double totalDPS)
	{
		// Keeps the highest total DPS seen; lower readings are ignored.
		if (totalDPS <= m_curValue)
			return;
		
		SetAndCheckGoalWithDirectValue(totalDPS);
	}

	// private method
	void SetAndCheckGoalWithAddedValue(double addedValue)
	{
		// Turns an increment into an absolute value; for example, a value of 40 plus 5 stores 45.
		double directValue = m_curValue + addedValue;
		SetAndCheckGoalWithDirectValue(directValue);
	}

	void SetAndCheckGoalWithDirectValue(double directValue)
	{
		// Once every stage is claimed, further events no longer change the value.
		if (IsOver())
			return;

		double oldValue = m_curValue;
		m_curValue = directValue;

		// Clamping happens before the comparisons, so both the change notification and the goal
		// check see the capped value.
		ClampCurValue();

		if (m_curValue != oldValue)
		{
			NotifyMissionStatusChanged();
		}

		// check if goal achieved
		double curGoal = GetCurGoal();
		
		// Fires only when the value crosses the goal from below. With a goal of 100, going from 95
		// to 105 fires once, and a later rise to 115 does not fire again.
		if (oldValue < curGoal && m_curValue >= curGoal)
		{
			NotifyMissionGoalAchieved(m_curStage);
		}
	}

	void ClampCurValue()
	{
		// The cap is the last stage's goal. With goals 10, 50 and 100 the value stops at 100 no
		// matter which stage is current.
		double maxGoal = m_prototype.GetGoal(m_prototype.maxStage - 1);
		
		if (m_curValue > maxGoal)
		{
			m_curValue = maxGoal;
		}
	}

	// public methods
	public bool IsOver()
	{
		if (m_curStage >= m_prototype.maxStage)
		{
			return true;
		}
		
		return false;
	}

	public bool HasAchievedCurGoal()
	{
		double curGoal = GetCurGoal();

		// GetCurGoal returns the final goal once stage == maxStage, so this does not index past
		// the goals array.
		if (m_curValue < curGoal)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns false without paying when the mission is over or the current goal is unmet.
	/// Otherwise the reward and buff for the stage being claimed are applied before the index
	/// advances.
	/// </summary>
	public bool AskReward()
	{
		if (IsOver())
			return false;
		
		if (!HasAchievedCurGoal())
			return false;
		
		// gain reward and m_curStage++
		double reward = GetCurReward();
		GameEconomic.AddHardCurrency(reward);
		AddEffect(m_curStage);
		++m_curStage;

		NotifyMissionStageChanged();
		NotifyMissionStatusChanged();
		
		// The value carries over between stages, so it may already meet the next goal. For
		// example, with goals 10 and 50 and a value of 60, claiming stage 0 immediately reports
		// stage 1 as achieved.
		if (HasAchievedCurGoal())
		{
			NotifyMissionGoalAchieved(m_curStage);
		}

		return true;
	}

	void PrintMissionStatusChanged()
	{
		CLog.LogWarning(string.Format("NotifyMissionStatusChanged: curStage={0}, curValue={1}, curGoal={2}", 
			m_curStage, m_curValue, GetCurGoal()));
	}

	/// <summary>
	/// Adds the buffs of stages 0 to curStage-1, the ones already claimed. The buffs accumulate, so
	/// each call adds them again.
	/// </summary>
	public void AddEffects()
	{
		for (int stage = 0; stage < m_curStage; ++stage)
		{
			AddEffect(stage);
		}
	}

	void AddEffect(int stage)
	{
		// Adds to static totals shared by all missions; nothing in this class subtracts from them.
		BuffVars.Mission_BonusDPS += m_prototype.GetBonusDPS(stage);
		BuffVars.Mission_BonusDPSPercent += m_prototype.GetBonusDPSPercent(stage);
	}

	static void NotifyMissionGoalAchieved(int stage)
	{
		if (onMissionGoalAchieved != null)
		{
			onMissionGoalAchieved(stage);
		}
	}

	static void NotifyMissionStatusChanged()
	{
		if (onMissionStatusChanged != null)
		{
			onMissionStatusChanged();
		}
	}

	static void NotifyMissionStageChanged()
	{
		if (onMissionStageChanged != null)
		{
			onMissionStageChanged();
		}
	}

	/// <summary>
	/// Ignores null data and data whose id differs from this mission's. Stage and value are
	/// restored without clamping and without raising any event.
	/// </summary>
	public void SetData(Data data)
	{
		if (data == null)
			return;
		
		if (MissionId != data.missionId)
		{
			CLog.LogError(string.Format("Mission.SetData() error. expected missionId: {0}, actual missionId: {1}", 
				MissionId, data.missionId));
			return;
		}

		m_curStage = data.curStage;
		m_curValue = data.curValue;

		// For credit missions the unit string overrides the plain double that was just assigned.
		if (StoresValueAsUnitString())
		{
			m_curValue = GameParse.DoubleFromUnitString(data.sCurValue);
		}
	}

	public Data ToData()
	{
		Data data = new Data();
		data.missionId = MissionId;
		data.curStage = m_curStage;
		data.curValue = m_curValue;

		if (StoresValueAsUnitString())
		{
			data.sCurValue = GameParse.UnitStringFromDouble(m_curValue);
		}

		return data;
	}

	/// <summary>
	/// Only CollectTotalCredits missions store their value as a unit string.
	/// </summary>
	bool StoresValueAsUnitString()
	{
		bool result = false;

		switch (m_prototype.missionType)
		{
		case MissionType.CollectTotalCredits:
			result = true;
			break;
		default:
			break;
		}
		
		return result;
	}

	public class Data
	{
		public int missionId;
		public int curStage;
		public double curValue;
		/// <summary>
		/// Stays "x" for missions that do not use the unit string.
		/// </summary>
		public string sCurValue = "x";
	}

}
