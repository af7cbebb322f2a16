/*
 * Singleton holding box colliders that TUIScreenMgr.DisableOperation turns on and EnableOperation
 * turns off.
 */
using UnityEngine;

public class TouchFilterMgr : MonoBehaviour {
	public BoxCollider[] m_filters;
	private static TouchFilterMgr m_instance = null;
	
	public static TouchFilterMgr Instance{
		get{
			return m_instance;	
		}
	}
	
	void Awake ()
	{
		m_instance = this;
	}

	void Start () {
	}
	
	public void Enable()
	{
		// An unassigned array makes both methods do nothing.
		if( m_filters == null )
			return ;
		
		foreach( BoxCollider filter in m_filters )
		{
			filter.enabled = true;
		}
	}
	
	public void Disable()
	{
		if( m_filters == null )
			return ;
		
		foreach( BoxCollider filter in m_filters )
		{
			filter.enabled = false;
		}		
	}
}
