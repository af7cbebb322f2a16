/*
 * Starts scripts from their assets and ticks every running one each frame. StartScriptFile looks
 * up the asset and refuses it when its verify mark is set and over, or when Create yields no
 * commands. Otherwise it calls Init, adds the script and raises onStartScriptFile. Update runs
 * each script and drops it once it is over.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ScriptMgr : MonoBehaviour
{
	private static ScriptMgr m_instance;

	public static Action<ScriptFileName> onStartScriptFile;

	public static ScriptMgr Instance
	{
		get { return m_instance; }
	}
	
	public List<Script> m_scripts = new List<Script>();

	void Awake()
	{
		m_instance = this;
	}
	
	public bool StartScriptFile(ScriptFileName fileName)
	{
		var file = ScriptFileMgr.Instance.GetScriptFile(fileName);
		if (file == null)
		{
			return false;
		}
		
		var mark = file.verifyMark;
		if (mark != ScriptMark.INVALID && ScriptMarkMgr.IsOver(mark))
		{
			return false;
		}
		
		var script = file.Create();
		// Set here so IsRunning(fileName) can match it.
		script.fileName = fileName;
		
		if (script.CmdCount == 0)
		{
			return false;
		}
		
		script.Init();
		AddScript(script);
		
		if (onStartScriptFile != null)
		{
			onStartScriptFile(fileName);
		}
		
		return true;
	}

	void Update()
	{
		Run();
	}

	void Run ()
	{
		// Iterates backwards so removing a finished script does not skip the next one.
		for (int i = m_scripts.Count - 1; i >= 0; i--)
		{
			var script = m_scripts[i];
			script.Run();
			
			if(script.IsOver())
			{
				m_scripts.Remove(script);
			}
		}
	}

	void AddScript(Script script)
	{
		m_scripts.Add(script);
	}

	public bool IsAllOver()
	{
		if (ScriptCount == 0)
		{
			return true;
		}
		
		return false;
	}
	
	public bool IsRunning()
	{
		if (ScriptCount > 0)
		{
			return true;
		}
		
		return false;
	}

	public bool IsRunning(ScriptFileName fileName)
	{
		foreach(Script script in m_scripts)
		{
			if(script.fileName == fileName)
			{
				return true;
			}
		}
		
		return false;
	}

	public int ScriptCount
	{
		get { return m_scripts.Count; }
	}
	
	public void Clear()
	{
		m_scripts.Clear();
	}
}
