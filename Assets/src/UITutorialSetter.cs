/*
 * Inspector lists of script marks and tutorial event flags. SetScriptMarks passes each mark other
 * than INVALID, with its over value, to ScriptMarkMgr.SetOver with smartSave false.
 */
using UnityEngine;

/// <summary>
/// One inspector row: a mark and the over state to give it.
/// </summary>
[System.Serializable]
public class ScriptMarkItem
{
	public ScriptMark mark;
	public bool over;
}

[System.Serializable]
public class EventFlagItem
{
	public TutorialEventFlag flag;
	public bool on;
}

public class UITutorialSetter : MonoBehaviour
{
	public ScriptMarkItem[] scriptMarks;
	public EventFlagItem[] eventFlags;
	
	public void SetScriptMarks()
	{
		var isChanged = false;
		
		foreach(var item in scriptMarks)
		{
			var mark = item.mark;
			if (mark == ScriptMark.INVALID)
			{
				continue;
			}
			
			ScriptMarkMgr.SetOver(item.mark, item.over, false);
			isChanged = true;
		}
		
		if (isChanged)
		{
		}
	}
	
	public void SetEventFlags()
	{
		var isChanged = false;
		
		foreach(var item in eventFlags)
		{
			if(item.flag == TutorialEventFlag.INVALID)
			{
				continue;
			}
			
			isChanged = true;
		}
		
		if(isChanged)
		{
		}
	}
}
