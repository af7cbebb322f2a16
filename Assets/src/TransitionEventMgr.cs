/*
 * Debounces menu transitions. Each AddEvent restarts an m_dtTime countdown. When the countdown
 * runs out, Update collapses all queued events into one transit, from the first event's previous
 * item to the last event's current item, on the current navigation bar's menu. Showing or hiding
 * the navigation bar drops any pending events.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransitionEventMgr : MonoBehaviour {
	
	public float m_dtTime = 0.5f;			// 执行事件的时间间隔
	
	private List<TransitionEvent> m_events = new List<TransitionEvent>();
	private float m_time;
	private static TransitionEventMgr m_instance;
	
	public static TransitionEventMgr Instance{
		get{return m_instance;}
	}
	
	void Awake()
	{
		m_instance = this;
	}
	
	void Start()
	{
		TUIScreenMgr.OnShowNavigationBar += OnShowNavigationBar;
		TUIScreenMgr.OnHideNavigationBar += OnHideNavigationBar;
	}
	
	void OnDestroy()
	{
		TUIScreenMgr.OnShowNavigationBar -= OnShowNavigationBar;
		TUIScreenMgr.OnHideNavigationBar -= OnHideNavigationBar;
	}
	
	void Update()
	{
		ProcessEvents();
	}

	void ProcessEvents()
	{
		// An m_time of 0 means idle. With 0.5 s and events added at 0 s and 0.3 s, the second add
		// restarts the countdown and the transit fires at about 0.8 s.
		if( m_time <= 0 )
			return;
		
		m_time -= Time.deltaTime;
		
		if( m_time > 0 )
			return;
		
		int eventCount = CountOfEvent;
		
		if( eventCount == 0 )
		{
			Clear();
			return;
		}
		
		TransitionEvent firstEvent = m_events[0];
		TransitionEvent lastEvent = m_events[eventCount-1];
		
		TUIItem firstItem = firstEvent.PrevItem;
		TUIItem lastItem = lastEvent.CurItem;

		// The queue is cleared before transiting, so events added during Transit start a new
		// batch.
		Clear();
		
		UIObjects.UIScreen screen = TUIScreenMgr.Instance.CurrentNavigationBarScreen;
		NavigationBar navBarComp = TUIScreenMgr.Instance.GetNavigationBarComponent(screen);
		if( navBarComp != null )
		{
			navBarComp.m_uiMenuMgr.Transit( firstItem, lastItem );
		}
	}

	public void AddEvent( TransitionEvent te )
	{
		if( CountOfEvent == 0 )
		{
			m_time = 0;
		}
		
		m_events.Add( te );
		
		m_time = m_dtTime;
	}
	
	public void Clear( )
	{
		m_events.Clear();
		m_time = 0;
	}
	
	public int CountOfEvent{
		get{return m_events.Count;}
	}
	
	void OnShowNavigationBar()
	{
		Clear();
	}
	
	void OnHideNavigationBar()
	{
		Clear();
	}
}
