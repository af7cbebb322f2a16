/*
 * Mutable pair of the previous and current TUIItem that TransitionEventMgr queues to build one
 * menu transition.
 */
using UnityEngine;

public class TransitionEvent{
	
	TUIItem m_prevItem;
	TUIItem m_curItem;
	
	public TransitionEvent(TUIItem prevItem, TUIItem curItem)
	{
		m_prevItem = prevItem;
		m_curItem = curItem;
	}

	public TUIItem PrevItem{
		get{return m_prevItem;}
		set{m_prevItem = value;}
	}
	
	public TUIItem CurItem{
		get{return m_curItem;}
		set{m_curItem = value;}
	}
}
