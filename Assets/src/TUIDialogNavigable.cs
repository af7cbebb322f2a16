/*
 * Close handler that leaves the navigation group, if any, then closes the current screen.
 */
using UnityEngine;

public class TUIDialogNavigable : MonoBehaviour
{
	public UINavigableScreen m_naviScreen;
	
	public void OnClose()
	{
		if (m_naviScreen != null)
		{
			m_naviScreen.ExitGroup();
		}
		
		TUIScreenMgr.Instance.CloseCurrentScreen();
	}
}
