/*
 * Tracks which focusable item holds focus. On each change it turns focus off on the old item and
 * on for the new one, then raises OnItemFocused with both. It remembers one previous item so that
 * focus can be returned to it.
 */
using UnityEngine;

public class TUIFocusMgr : MonoBehaviour
{
	public delegate void OnItemFocusedHandler(TUIFocusable prevItem, TUIFocusable curItem);
	
	public TUIFocusable m_prevFocusedItem;
	
	public event OnItemFocusedHandler OnItemFocused;
	
	public TUIFocusable m_curFocusedItem;
	
	private void Start()
	{
	}
	

	public void SetCurrentFocusedItem(TUIFocusable item)
	{
		// Setting the same item again does nothing and raises no event; passing null just
		// unfocuses the current item.
		if (item == m_curFocusedItem)
		{
			return;
		}
		
		TUIFocusable prevItem = m_curFocusedItem;
		TUIFocusable curItem = item;
		
		if (prevItem == curItem)
		{
			return;
		}
		
		if (m_curFocusedItem != null)
		{
			m_curFocusedItem.SetFocused(false);
		}
		m_prevFocusedItem = m_curFocusedItem;
		m_curFocusedItem = item;
		if (m_curFocusedItem != null)
		{
			m_curFocusedItem.SetFocused(true);
		}
		
		if (OnItemFocused != null)
		{
			OnItemFocused(prevItem, curItem);
		}
	}
	
	public void FocusPreviousFocusedItem()
	{
		SetCurrentFocusedItem(m_prevFocusedItem);
	}
	
	public TUIFocusable GetCurrentFocusedItem()
	{
		return m_curFocusedItem;
	}
	
	public void Clear()
	{
		// Clears both slots without raising OnItemFocused.
		if (m_prevFocusedItem != null)
		{
			m_prevFocusedItem.SetFocused(false);
			m_prevFocusedItem = null;
		}
		
		if (m_curFocusedItem != null)
		{
			m_curFocusedItem.SetFocused(false);
			m_curFocusedItem = null;
		}
	}
}
