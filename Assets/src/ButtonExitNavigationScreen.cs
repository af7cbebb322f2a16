/*
 * Exit button handler that switches to toScreen, but only while the client state machine is idle
 * and this component is enabled.
 */
using UnityEngine;
using static UIObjects;

public class ButtonExitNavigationScreen : MonoBehaviour {

    public UIScreen toScreen;

	// Use this for initialization
	void Start () {
		
	}

    public void BackToParent()
    {
        if (ClientStateMachine.Instance.CurrentState != ClientStateMachine.State.Idle)
        {
            return;
        }
        if (!enabled)
        {
            return;
        }
        TUIScreenMgr.Instance.SwitchScreen(toScreen, true);
    }

}
