/*
 * A Unity game module that registers itself in Awake and builds the mission config and manager
 * when loaded. It subscribes the missions to game events on load and unsubscribes them on release.
 * SaveTo serializes the live manager's state, while LoadFrom only parses saved data into
 * LoadedData and does not apply it here.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionModule : GameModule
{
	static MissionModule m_instance;
	MissionCfg m_missionCfg;
	MissionMgr m_missionMgr;
	MissionMgr.Data m_loadedData = null;

	public static MissionModule Instance {
		get{ return m_instance;}
	}
	
	void Awake()
	{
		m_instance = this;
		ModuleMgr.Instance.Register(m_instance);
	}

	public override void OnLoad(){
		m_missionCfg = new MissionCfg();
		// The Load result is ignored; if the asset is missing, the manager is built with no
		// missions.
		m_missionCfg.Load("chaos",
		                  "missions_cfg");
		CreateMissionMgr();
	}

	public override void OnRelease(){
		m_missionCfg = null;
		DeleteMissionMgr();
	}

	void CreateMissionMgr()
	{
		// The old manager's subscriptions are removed before it is replaced, so its handlers stop
		// receiving events.
		if (m_missionMgr != null)
		{
			DeleteMissionMgr();
		}

		m_missionMgr = new MissionMgr(m_missionCfg);
		m_missionMgr.StartListenEvents();
	}

	void DeleteMissionMgr()
	{
		if (m_missionMgr != null)
		{
			m_missionMgr.StopListenEvents();
			m_missionMgr = null;
		}
	}

	// ------------------------- getter/setter --------------------
	public MissionMgr MissionMgr { get { return m_missionMgr; } }
	public MissionMgr.Data LoadedData { get { return m_loadedData; } }

	public void LoadFrom(Dictionary<string, object> dict){
		m_loadedData = new MissionMgr.Data();
		m_loadedData.LoadFrom(dict);
	}

	public Dictionary<string, object> SaveTo(){
		if (m_missionMgr == null){
			// Before load or after release there is no manager, so an empty dictionary is saved.
			return new Dictionary<string, object>();
		}

		var missionMgrData = m_missionMgr.ToData();
		var dict = missionMgrData.SaveTo();
		return dict;
	}
}
