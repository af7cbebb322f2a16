/*
 * A focusable entry in a TUIItemSet that adds selection, clicking and enabling, and ties the item
 * to the navigation structure. Input arrives through OnClick and OnFocus, which can also be
 * reached via CallOnClick and CallOnFocus. Both check gates (cooldown, CheckCanBeClick or
 * CheckCanBeFocus), focus the item, and then ask the manager to make it current or mark it
 * clicked. SetSelected and SetClicked change state and run the subclass hooks and Refresh.
 * SetNavigation moves the screen's navigation cursor to this item's element, jumping within a
 * section, a group or the whole screen as needed.
 */
using UnityEngine;

public class TUIItem : TUIFocusable
{
	protected TUIItemSet m_manager;
	/// <summary>
	/// Position in the manager's list, set by Init.
	/// </summary>
	protected int m_index;
	private bool m_isSelected = false;
	
	public bool m_selectIsClick = true;
	
	private bool m_isEnabled = true;
	public int Index
	{
		get
		{
			return m_index;
		}
	}

	public TUIItemSet Manager
	{
		get
		{
			return m_manager;
		}
		set
		{
			m_manager = value;
		}
	}

	public virtual void Init(TUIItemSet manager, int index)
	{
		m_manager = manager;
        m_index = index;
		// Init resets selection but leaves focus and enabled state as they were.
		m_isSelected = false;
	}
	
	public bool IsSelected()
    {
        return m_isSelected;
    }
	
	public void SetProperty_IsSelected(bool isSelected)
	{
		m_isSelected = isSelected;
	}
	
	public void SetSelected(bool isSelected)
    {
		bool oldSelect = m_isSelected;
		bool newSelect = isSelected;
        m_isSelected = isSelected;
		
		// As with SetFocused, the hooks and Refresh run only when the value actually flips.
		if (oldSelect == newSelect)
		{
			return;
		}
		
		if (oldSelect == false && newSelect == true)
	    {
	        DoWhenSelected();
	    }
	    else if (oldSelect == true && newSelect == false)
	    {
	        DoWhenUnselected();
	    }
        
        Refresh();
    }

    public void SetClicked()
    {
        // Unlike SetSelected, this runs every time with no change check.
        DoWhenClicked();
        Refresh();
    }

    protected virtual void DoWhenSelected()
    { 
    }

    protected virtual void DoWhenUnselected()
    {
    }

    protected virtual void DoWhenClicked()
    {
    }

	protected override void DoWhenFocused()
	{
	}
	
	protected override void DoWhenUnfocused()
	{
	}

    public override void Refresh()
    {
    }
	
	protected virtual bool CheckCanBeClick()
	{
		return true;
	}
	protected virtual bool CheckCanBeFocus()
	{
		return true;
	}

	public void CallOnClick(bool sendMessage = false)
	{
		// With sendMessage, OnClick is sent up the hierarchy as a message, reaching this item and
		// any parent object that defines it.
		if (sendMessage) SendMessageUpwards("OnClick", SendMessageOptions.DontRequireReceiver);
		else OnClick();
	}

	public void CallOnFocus(bool focus)
	{
		OnFocus(focus);
	}
	
	protected override void OnClick()
    {
		//冷却时间
		bool ret = m_manager.CheckCoolDownTime();
		// m_manager is used before any null check, so a manager must be set before the item is
		// clicked; a click during the cooldown is dropped before focus changes.
		if (!ret)
		{
			return;
		}
		
		if (CheckCanBeClick() == false)
		{
			return;
		}
		if (IsFocused() == false)
        {
            FocusOnThis();
        }
		
		// With m_selectIsClick true, an unselected item is selected and clicked in one go. With it
		// false, the first click only selects, and a later click on the already selected item
		// calls ClickThis.
		if (m_selectIsClick)
        {
            if (m_isSelected == false)
            {
                SelectThis();
            }
            ClickThis();
        }
        else
        {
            if (m_isSelected == false)
            {
                SelectThis();
            }
            else
            {
                ClickThis();
            }
        }
    }
	
	/// <summary>
	/// Skips the cooldown and CheckCanBeClick and always clicks; focusing still respects
	/// canFocusOn.
	/// </summary>
	public void ForceSelectAndClick()
	{
		if (IsFocused() == false)
	    {
	        FocusOnThis();
	    }
	    
	    if (m_isSelected == false)
	    {
	        SelectThis();
	    }
	    
		ClickThis();
	}
	
	protected override void OnFocus(bool focus)
    {
		// A focus-lost event is ignored here; unfocusing happens when the focus manager calls
		// SetFocused(false).
		if (focus)
		{
			if (CheckCanBeFocus() == false)
			{
				return;
			}
			
		    // If not focused, make it focused
		    if (IsFocused() == false)
		    {
		        FocusOnThis();
		    }
		    
		    // If not selected, select it
		    if (m_isSelected == false)
		    {
		        SelectThis();
		    }
		}
		
    }

    private void SelectThis()
    {
        // SelectThis and ClickThis do nothing without a manager, and neither sets m_isSelected
        // itself.
        if (m_manager != null)
        {
            m_manager.SetCurrentItem(this);
        }
    }

    private void ClickThis()
    {
        if (m_manager != null)
        {
            m_manager.SetItemClicked(this);
        }
    }
    protected void ShowSelected(UISprite uiSelected)
    {
        ShowSelected(uiSelected, true);
    }
	
	protected void ShowSelected(UISprite uiSelected, bool excludeFocus)
	{
	    if (uiSelected == null)
	    {
	        return;
	    }
	
	    bool isActive = IsSelected();
		if (excludeFocus)
		{
	    	// With excludeFocus the marker hides while the item is focused: selected and focused
	    	// shows nothing, selected and unfocused shows it.
	    	isActive = isActive && !IsFocused(); // Show selected is not focused;
		}
	    uiSelected.gameObject.SetActive(isActive);
	}
	
	public void SetEnabled(bool isEnabled)
	{
		m_isEnabled = isEnabled;
		
		// Only the BoxCollider on this object is toggled, so a disabled item is not hit by pointer
		// raycasts; m_isEnabled itself is only reported by IsEnabled.
		BoxCollider collider = transform.GetComponent<BoxCollider>();
		if (collider != null)
		{
			collider.enabled = m_isEnabled;
		}
	}
	
	public bool IsEnabled()
	{
		return m_isEnabled;
	}

    public void SetNavigation(bool force)
    {
        UINavigableElement element = GetNaviElement();
        if (element == null)
        {
            return;
        }
		
		if (element.Section == null)
        {
            return;
        }
		
		if (element.Section.Group == null)
        {
            return;
        }
		
		UINavigableScreen screen = TUIScreenMgr.Instance.CurrentNaviMgr;
		if (screen == null)
		{
			return;
		}
		
		UINavigableSectionGroup curGrap = screen.currentGroup;
		if (curGrap == null)
		{
			return;
		}
		
		UINavigableSection curSect = curGrap.currentSection;
		if (curSect == null)
		{
			return;
		}
		
		UINavigableElement curElem = curSect.currentElement;
		
        // Unless forced, an element already under the cursor is left alone, so the touch handlers
        // do not run again.
        if (!force && element == curElem)
        {
            return;
        }

		
        // Same section: move within it. Same group: switch section. Otherwise the current group is
        // cancelled and the screen relocates by group, section and element index.
        if (element.Section == curSect)
        {
            int elementIndex = curSect.FindElement(element);
            curSect.TouchToElement(elementIndex);
        }
        else if (element.Section.Group == curGrap)
        {
            int sectionIndex = curGrap.FindSection(element.Section);
            int elementIndex = element.Section.FindElement(element);
            curGrap.TouchToSection(sectionIndex, elementIndex);
        }
        else
        {
            curGrap.Cancel();

            UINavigableSection section = element.Section;
            UINavigableSectionGroup grap = element.Section.Group;
            int grapIndex = screen.FindGroup(grap);
            int sectionIndex = grap.FindSection(section);
            int elementIndex = section.FindElement(element);
            screen.TouchLocateAt(grapIndex, sectionIndex, elementIndex);
        }
    }

    public void GetNavigation(ref int groupIndex, ref int sectionIndex, ref int elementIndex)
    {
        // An index that cannot be resolved is left untouched, so callers need to preset the ref
        // values, for example to -1.
        UINavigableElement element = null;
        UINavigableSection section = null;
        UINavigableSectionGroup group = null;
        
        element = GetNaviElement();
        if (element != null)
        {
            section = element.Section;
        }
        
        if (section != null)
        {
            group = section.Group;
        }
        
        if (group != null)
        {
            groupIndex = TUIScreenMgr.Instance.CurrentNaviMgr.FindGroup(group);
        }
        
        if (group != null)
        {
            sectionIndex = group.FindSection(section);
		}
        
        if (section != null)
        {
            elementIndex = section.FindElement(element);
        }
    }

    public UINavigableElement GetNaviElement()
    {
        UINavigableElement element = gameObject.GetComponent<UINavigableElement>();
        return element;
    }
}
