/*
 * Adds a ScreenFactory reference for its id on Start and removes it on destroy, whenever a factory
 * exists.
 */
using UnityEngine;

using static UIObjects;

public class UIElementAutoRef : MonoBehaviour 
{
	public UIScreen id;
	
	void Start () 
	{
		if( ScreenFactory.Instance != null )
			ScreenFactory.Instance.IncRef( this.id );
	}
	
	void OnDestroy()
	{
		if( ScreenFactory.Instance != null )
			ScreenFactory.Instance.DecRef( this.id );
	}
}
