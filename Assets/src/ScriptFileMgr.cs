/*
 * Indexes the inspector-assigned script assets by fileName in Awake and serves lookups by name.
 * With duplicate names the first asset wins and a warning is logged; an unknown name yields null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptFileMgr : MonoBehaviour
{
	private static ScriptFileMgr m_instance;
	public ScriptFile[] scriptFiles;
	private Dictionary<ScriptFileName, ScriptFile> m_files = new Dictionary<ScriptFileName, ScriptFile>();
	
	void Awake()
	{
		m_instance = this;
		Prepare();
	}

	public static ScriptFileMgr Instance	
	{
		get { return m_instance; }
	}
	
	void Prepare()
	{
		m_files.Clear();
		foreach (var item in scriptFiles)
		{
			var fileName = item.fileName;
			if (m_files.ContainsKey(fileName))
			{
				CLog.LogWarning("Warning: ScriptFileName is same: " + fileName);
				continue;
			}
			
			m_files.Add(fileName, item);
		}
	}

	public ScriptFile GetScriptFile(ScriptFileName fileName)
	{
		ScriptFile file = null;
		m_files.TryGetValue(fileName, out file);
		return file;
	}
}
