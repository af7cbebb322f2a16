/*
 * Three seconds after Start, initialises the friend tab, but only if its object is active at that
 * moment.
 */
using UnityEngine;

public class UIFriendTrigger : MonoBehaviour 
{
	public UIFriendTab friend;
	public GameObject friendTab;

	void Start()
	{
		Invoke("TriggerFriend",3f);
	}

	void TriggerFriend()
	{
		if( !friendTab.activeSelf )return;
		friend.Init();
	}
}
