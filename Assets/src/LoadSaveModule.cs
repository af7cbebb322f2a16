/*
 * Loads game data through a LoadSaveMgr that is built on the first OnLoad, then saves it on a
 * timer, when the app pauses, and at quit. Every save restarts the timer, so the interval counts
 * from the last save.
 */
using UnityEngine;

public class LoadSaveModule : GameModule
{
	//unity script ################################################
	static LoadSaveModule m_instance;
	public static LoadSaveModule Instance{ get{return m_instance;}}
	
	public string fileName;
	public string bakFileName;
	public int dataFormat;
	void Awake()
	{
		m_instance = this;
		ModuleMgr.Instance.Register(m_instance);
	}
	
	//code ################################################
	
	static LoadSaveMgr m_loadSaveMgr;
	public static LoadSaveMgr LSMgr{ get{ return m_loadSaveMgr;} }
	
	bool m_isInited = false;
	float m_startSaveTime;
	float m_autoSaveInterval = 10.0f;
	public override void OnLoad()
	{
		if(!m_isInited)
		{
			string encKey = PlayerDataMgr.Instance.EncKey;
				m_loadSaveMgr = new LoadSaveMgr(encKey, fileName, bakFileName, dataFormat);
				m_loadSaveMgr.saveImpl = LoadSaveImpl.SaveTo;
				m_loadSaveMgr.loadImpl = LoadSaveImpl.LoadFrom;
				m_autoSaveInterval = ChaosModule.commonParamCfg.GetFloat("AutoSaveInterval");
				m_startSaveTime = Time.realtimeSinceStartup;
				m_isInited = true;
		}
		// Load runs on every OnLoad call, not just the first.
		m_loadSaveMgr.Load();
	}
	public override void OnRelease()
	{
	
	}
	public void Save()
	{
		// A quit before OnLoad (during the resource update) has nothing to save.
		if(!m_isInited) return;
		m_loadSaveMgr.Save();
		m_startSaveTime = Time.realtimeSinceStartup;
	}
	void Update()
	{
		if(!m_isInited) return;
		// Real time keeps counting even when timeScale is zero. With an interval of 10 and a last
		// save at 100, the next save happens at 110 or later.
		if(Time.realtimeSinceStartup - m_startSaveTime >= m_autoSaveInterval)
		{
			Save();
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			Save();
		}
	}
	void OnApplicationQuit()
	{
        // When the debug clear flag is set, the quit save is skipped.
        if(UIGMTools.isDebugClearData == true)
            return;

		Save();
	}
	
	
}
