/*
 * Owns one Mission for each configured prototype, kept in config order. It offers lookups by index
 * and id, subscribes or unsubscribes all missions together, replays their buffs and computes an
 * overall completion percentage. The nested Data type gathers per-mission records and converts
 * them to and from a dictionary of four parallel lists keyed by field name.
 */
using System.Collections.Generic;

public class MissionMgr
{
	private List<Mission> m_missions = new List<Mission>();

	public int Count { get { return m_missions.Count; } }
	
	public Mission GetByIndex(int index) 
	{
		if (!IsValidIndex(index))
			return null;

		return m_missions[index];
	}

	public bool IsValidIndex(int index)
	{
		if (index < 0 || index >= Count)
			return false;
		
		return true;
	}

	public Mission GetById(int missionId)
	{
		// Linear search that returns the first mission with a matching id, or null.
		foreach (Mission mission in m_missions)
		{
			if (mission.MissionId == missionId)
			{
				return mission;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the manager's own list, so changes made by a caller affect the managed missions.
	/// </summary>
	public List<Mission> GetMissions()
	{
		return m_missions;
	}

	public MissionMgr(MissionCfg missionCfg)
	{
		// Missions follow config order; the constructor does not subscribe to events, so
		// StartListenEvents must be called separately.
		for (int i = 0; i < missionCfg.Count; ++i)
		{
			MissionPrototype prototype = missionCfg.GetByIndex(i);
			Mission mission = new Mission(prototype);
			m_missions.Add(mission);
		}
	}

	public void StartListenEvents()
	{
		foreach (Mission mission in m_missions)
		{
			mission.StartListenEvents();
		}
	}

	public void StopListenEvents()
	{
		foreach (Mission mission in m_missions)
		{
			mission.StopListenEvents();
		}
	}

	public float CalculateCompletedProgress()
	{
		int totalStage = 0;
		int passedStage = 0;
		
		for (int i = 0; i < Count; ++i)
		{
			Mission mission = m_missions[i];
			totalStage += mission.GetMaxStage();
			passedStage += mission.GetCurStage();
		}
		
		// For example, three missions with 5 stages each give a total of 15; 6 claimed stages give
		// 40. With no missions the total is 0 and the float division yields NaN.
		float result = passedStage * 1f / totalStage * 100f;

		return result;
	}

	public void AddEffects()
	{
		foreach (Mission mission in m_missions)
		{
			mission.AddEffects();
		}
	}

	public void SetData(MissionMgr.Data data)
	{
		if (data == null)
			return;

		// Records are matched by mission id, not by position. Unknown ids are logged and skipped,
		// and missions with no record keep their current state.
		for (int i = 0, imax = data.missionDatas.Count; i < imax; ++i)
		{
			Mission.Data missionData = data.missionDatas[i];
			int missionId = missionData.missionId;
			Mission mission = GetById(missionId);
			
			if (mission == null)
			{
				CLog.LogError(string.Format("Can't find mission {0} in MissionMgr", missionId));
				continue;
			}

			mission.SetData(missionData);
		}
	}

	public Data ToData()
	{
		Data data = new Data();
		
		foreach (Mission mission in m_missions)
		{
			Mission.Data missionData = mission.ToData();
			data.missionDatas.Add(missionData);
		}

		return data;
	}

	public class Data
	{
		public List<Mission.Data> missionDatas = new List<Mission.Data>();
		
		/// <summary>
		/// The four lists are parallel, so element i of each belongs to the same mission. The count
		/// comes from the id list, and unreadable values fall back to 0 or an empty string.
		/// </summary>
		public void LoadFrom( Dictionary<string, object> dict )
		{
			missionDatas.Clear();
			List<object> missionIds = JSONUtil.GetListFromDict(dict, "missionId");
			List<object> curStages = JSONUtil.GetListFromDict(dict, "curStage");
			List<object> curValues = JSONUtil.GetListFromDict(dict, "curValue");
			List<object> sCurValues = JSONUtil.GetListFromDict(dict, "sCurValue");
			
			for (int i = 0, imax = JSONUtil.GetCount(missionIds); i < imax; ++i)
			{
				Mission.Data itemData = new Mission.Data();
				itemData.missionId = JSONUtil.ObjectToInt(missionIds[i], 0);
				itemData.curStage = JSONUtil.ObjectToInt(curStages[i], 0);
				itemData.curValue = JSONUtil.ObjectToDouble(curValues[i], 0d);
				itemData.sCurValue = JSONUtil.ObjectToString(sCurValues[i], string.Empty);
				missionDatas.Add(itemData);
			}
		}
		
		/// <summary>
		/// Writes the records column by column, giving each field its own list under its own key;
		/// this is the layout LoadFrom reads back.
		/// </summary>
		public Dictionary<string, object> SaveTo()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			List<object> missionIds = new List<object>();
			List<object> curStages = new List<object>();
			List<object> curValues = new List<object>();
			List<object> sCurValues = new List<object>();
			
			for (int i = 0, imax = missionDatas.Count; i < imax; ++i)
			{
				Mission.Data md = missionDatas[i];
				missionIds.Add(md.missionId);
				curStages.Add(md.curStage);
				curValues.Add(md.curValue);
				sCurValues.Add(md.sCurValue);
			}

			dict["missionId"] = missionIds;
			dict["curStage"] = curStages;
			dict["curValue"] = curValues;
			dict["sCurValue"] = sCurValues;
			
			return dict;
		}
	}

}
