/*
 * Script asset base: subclasses override Create to build the Script.
 */
using UnityEngine;

public class ScriptFile : ScriptableObject 
{
	public ScriptFileName fileName;
	public ScriptMark verifyMark;

	public virtual Script Create()
	{
		return null;
	}
}
