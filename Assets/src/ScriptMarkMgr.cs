/*
 * Static mark store; IsOver reports true for every mark.
 */
using UnityEngine;

public class ScriptMarkMgr
{
	public static bool IsOver(ScriptMark mark)
	{
		return true;
	}
	
	public static void SetOver(ScriptMark mark, bool isOver, bool smartSave = true)
	{

	}
	
	public static void Save()
	{

	}
}
