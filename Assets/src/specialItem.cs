/*
 * Keeps the special passed to InitUI, forwards it to its info view and returns it from
 * GetAniformSpecialInfo; null before InitUI.
 */
using UnityEngine;

public class SpecialItem : MonoBehaviour {
	public UIMonsterSpecialInfo specialInfo;

	private AniformSpecial mInfo;

    #region methods
    public void InitUI(AniformSpecial info)
	{
		mInfo = info;
		specialInfo.SetUI(info);
	}
	
	public AniformSpecial GetAniformSpecialInfo()
	{
		return mInfo;
	}
    #endregion
}
