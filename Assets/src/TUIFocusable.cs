/*
 * Base class for UI parts that can hold focus and react to keys. SetFocused runs the focus hooks
 * only on a real change and then calls Refresh. When an unfocused item is clicked or gets a focus
 * event, the switch goes through TUIScreenMgr rather than being set here.
 */
using UnityEngine;
using System.Collections.Generic;

public class TUIFocusable : MonoBehaviour
{
    public List<TUIKey> keys;
	
	public bool isModal;

	public bool canFocusOn = true;
	
	private bool m_isFocused = false;
	
	//调用其内部包含的键的key接口
	//目前暂时只支持一个触发一个
	//如果支持多个延时措施与一个已经触发多个则ClearButton
	public bool DealKeys()
	{
		// Keys are tried in list order, and the first DealKey that returns true ends the loop. A
		// modal item clears the controller's buttons afterwards whether or not any key handled the
		// input.
		bool result = false;

		if (null == keys)
		{
			return false;
		}
		
		foreach (TUIKey key in keys)
		{
			if (key == null)
            {
                continue;
            }
			
			result = key.DealKey();
			if (result == true)
		    {
               break;
		    }
		}
		
		if (isModal == true)
		{
			ControllerMgr.ClearButton();
		}

		return result;
	}
	
	public void SetFocused(bool isFocused)
	{
		bool oldFocus = m_isFocused;
		bool newFocus = isFocused;
		// The flag is stored before the hooks run, so DoWhenFocused and DoWhenUnfocused already
		// see the new state.
		m_isFocused = isFocused;
		
		if (oldFocus == newFocus)
		{
			return;
		}
		
		if (oldFocus == false && newFocus == true)
        {
            DoWhenFocused();
        }
        else if (oldFocus == true && newFocus == false)
        {
            DoWhenUnfocused();
        }
		
		Refresh();
	}
	
    protected void FocusOnThis()
    {
		// With canFocusOn false, clicks and focus events leave focus where it is.
		if (!canFocusOn)
		{
			return;
		}
		
		
        TUIScreenMgr.Instance.SetCurrentFocusedItem(this);
    }
	
    public bool IsFocused()
    {
        return m_isFocused;
    }
	
	/// <summary>
	/// Sets the flag without running the hooks or Refresh.
	/// </summary>
	public void SetProperty_IsFocused(bool isFocused)
	{
		m_isFocused = isFocused;
	}

    protected virtual void OnClick()
    {
        if (IsFocused() == false)
        {
            FocusOnThis();
        }
    }

    protected virtual void OnFocus(bool focus)
    {
        if (IsFocused() == false)
        {
            FocusOnThis();
        }
    }

    protected virtual void DoWhenFocused()
    {
    }

    protected virtual void DoWhenUnfocused()
    {
    }

    public virtual void Refresh()
    {
    }

    protected virtual void ShowFocused(GameObject uiFocused)
    {
        if (uiFocused == null)
        {
            return;
        }

        bool isActive = IsFocused();
        uiFocused.gameObject.SetActive(isActive);
    }
}
