/*
 * A dialog that can become the controller's input target and turns up/down element navigation into
 * animated scroll-bar steps. The section moves, element moves, Confirm and Cancel all return
 * false, and closing is handed to the screen manager.
 */
using UnityEngine;

public class TUIDialogUnnavigable : MonoBehaviour, INavigable
{
	public UIScrollBar scrollBar;
	public bool canScroll;
	/// <summary>
	/// Tween target, moved 0.2 per key press from its own running total rather than from the bar's
	/// current value; two Down presses aim at 0.4.
	/// </summary>
	private float endValue;	

	protected void GetController()
	{
		if (ControllerMgr.Instance != null)
		{
			// Makes this dialog the controller's current target; ReleaseController hands control
			// back to whichever target was active before.
			ControllerMgr.Instance.currentTarget = this;
		}
	}

	protected void ReleaseController()
	{
		if (ControllerMgr.Instance != null)
		{
			ControllerMgr.Instance.ReturnToPreviousTarget();
		}
	}

	#region INavigable implementation
	
	public virtual bool NextSection()
	{
		return false;
	}
	
	public virtual bool PerviousSection()
	{
		return false;
	}

	public virtual bool NextElement()
	{
		if (scrollBar != null && canScroll)
			ScrollBarMoveDown();
		return false;
	}

	public virtual bool PreviousElement()
	{
		if (scrollBar != null && canScroll) 
			ScrollBarMoveUp();
		return false;
	}

	public virtual bool Confirm()
	{
		return false;
	}

	public virtual bool Cancel()
	{
		return false;
	}

	public virtual bool IsSwitchSectionByLeftRightKey()
	{
		return true;
	}
	#endregion

	public void OnClose()
	{
		TUIScreenMgr.Instance.CloseCurrentScreen();
	}

	private void ScrollBarMoveUp()
	{
		if (scrollBar.scrollValue != 0)
		{
			endValue -= 0.2f;
			// iTween calls UpdateScrollBar by name each frame for 0.2 seconds, passing the eased
			// value.
			iTween.ValueTo(gameObject, iTween.Hash("from", scrollBar.scrollValue, "to", endValue, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "UpdateScrollBar"));
		}

	}

	private void ScrollBarMoveDown()
	{
		if (scrollBar.scrollValue != 1)
		{
			endValue += 0.2f;
			iTween.ValueTo(gameObject, iTween.Hash("from", scrollBar.scrollValue, "to", endValue, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "UpdateScrollBar"));
		}
	}

	private void UpdateScrollBar(float val)
	{
		scrollBar.scrollValue = val;
	}
}
