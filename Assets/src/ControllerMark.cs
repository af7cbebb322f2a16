/*
 * Shows or hides a marker object depending on the active controller type, rechecking when enabled
 * and whenever the controller type changes.
 */
using UnityEngine;

public class ControllerMark : MonoBehaviour {
	public GameObject controllerMark;
	
	// Use this for initialization

	void OnEnable () 
	{
		SetMark ();
        // Subscribes while enabled and unsubscribes in OnDisable, so a disabled marker is not
        // updated.
        NibiruObject.Instance.onControllerTypeChange += OnControllerTypeChange;
	}
    void OnDisable()
    {
        NibiruObject.Instance.onControllerTypeChange -= OnControllerTypeChange;
    }
    void OnControllerTypeChange(Devices.ControllerTypes type)
    {
        SetMark();
    }
    void SetMark()
    {
        if (controllerMark == null)
        {
            return;
        }
        bool show = false;

        // Visible for any non-touchscreen controller, or on touchscreen when the debug label
        // option is set.
        show=(Devices.ControllerType != Devices.ControllerTypes.TouchScreen || GameCore.Config.DebugControlLabel);
        if (controllerMark.activeSelf != show)
        {
            controllerMark.SetActive(show);
        }
            
    }
}
