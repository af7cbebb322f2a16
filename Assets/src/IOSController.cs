/*
 * Reads one gamepad each frame through Unity's Input API and reports it as the button and axis
 * states of an AbstractController. Update first passes every joystick key and every stick half to
 * OnButtonChanged, then calls UpdateButtonState, so each frame's state step works on that frame's
 * readings. Each stick is split into four buttons, one per half-axis, using the
 * axisButtonSensitivity dead zone. GetButton answers direction and camera-rotation names from live
 * stick positions through ControllerMgr.GetDirectionButton, while GetAxis returns stick values
 * with both Y axes negated.
 */
using System.Collections;
using UnityEngine;


public class IOSController : AbstractController
{
    /// <summary>
    /// Dead zone for direction and camera buttons; the horizontal and vertical thresholds apply
    /// only to GetHorizontalAxis and GetVerticalAxis.
    /// </summary>
    public float axisButtonSensitivity = 0.05f;
    public float axisButtonSensitivityHorizontal = 0.6f;
    public float axisButtonSensitivityVertical = 0.4f;

    Hashtable m_buttonMapping = new Hashtable();


    void Awake()
    {
        // Runs in Awake, so it comes before any Update that reports button changes.
        InitButtonState();
    }

    void Update()
    {
        // Keep this before UpdateButtonState: swapping them would make the state step see the
        // previous frame's input.
        UpdateButtons();
        // 按钮消息处理
        UpdateButtonState();        
    }

    private bool GetAxis(string axis, bool positive)
    {
        // The comparison is strict, so a value exactly at the threshold is not a press. Example:
        // with 0.05, a value of 0.05 gives false and 0.06 gives true for the positive side.
        return positive ? Input.GetAxis(axis) >  axisButtonSensitivity : Input.GetAxis(axis) < -axisButtonSensitivity;
    }                                              
                                                   
    private bool GetHorizontalAxis(string axis, bool positive) 
    {                                              
        return positive ? Input.GetAxis(axis) >  axisButtonSensitivityHorizontal : Input.GetAxis(axis) < -axisButtonSensitivityHorizontal;
    }                                               
                                                    
    private bool GetVerticalAxis(string axis, bool positive) 
    {                                               
        return positive ? Input.GetAxis(axis) > axisButtonSensitivityVertical    : Input.GetAxis(axis) < -axisButtonSensitivityVertical;
    }

    private void UpdateButtons()
    {

        // Input.GetKey gives the held state, not a press edge, so a held key reports true on every
        // frame.
        OnButtonChanged(BUTTON_A, Input.GetKey(KeyCode.JoystickButton14));


        OnButtonChanged(BUTTON_B, Input.GetKey(KeyCode.JoystickButton13));

        OnButtonChanged(BUTTON_Y, Input.GetKey(KeyCode.JoystickButton12));

        OnButtonChanged(BUTTON_X, Input.GetKey(KeyCode.JoystickButton15));

        OnButtonChanged(BUTTON_UP, Input.GetKey(KeyCode.JoystickButton4));

        OnButtonChanged(BUTTON_RIGHT, Input.GetKey(KeyCode.JoystickButton5));

        OnButtonChanged(BUTTON_DOWN, Input.GetKey(KeyCode.JoystickButton6));

        OnButtonChanged(BUTTON_LEFT, Input.GetKey(KeyCode.JoystickButton7));

        OnButtonChanged(BUTTON_L1, Input.GetKey(KeyCode.JoystickButton8));

        OnButtonChanged(BUTTON_R1, Input.GetKey(KeyCode.JoystickButton9));

        OnButtonChanged(BUTTON_L2, Input.GetKey(KeyCode.JoystickButton10));

        OnButtonChanged(BUTTON_R2, Input.GetKey(KeyCode.JoystickButton11));

        OnButtonChanged(UIButtons.BUTTON_START, Input.GetKey(KeyCode.JoystickButton0));

        // Both halves of an axis are reported every frame, so at most one of them is on. Example:
        // a raw X of -0.3 turns DIRECTION_LEFT on and DIRECTION_RIGHT off.
        OnButtonChanged(UIButtons.DIRECTION_LEFT, GetAxis("HIDAnalogLeftX", false));

        // Negative raw Y counts as up. GetAxis(1) flips the sign, so the axis value seen by
        // callers has up as positive.
        OnButtonChanged(UIButtons.DIRECTION_UP, GetAxis("HIDAnalogLeftY", false));

        OnButtonChanged(UIButtons.DIRECTION_RIGHT, GetAxis("HIDAnalogLeftX", true));

        OnButtonChanged(UIButtons.DIRECTION_DOWN, GetAxis("HIDAnalogLeftY", true));

        // The right stick follows the same rule as the left, with negative raw Y counting as up.
        OnButtonChanged(BUTTON_ANALOG_RIGHT_LEFT, GetAxis("HIDAnalogRightX", false));
        OnButtonChanged(BUTTON_ANALOG_RIGHT_UP, GetAxis("HIDAnalogRightY", false));
        OnButtonChanged(BUTTON_ANALOG_RIGHT_RIGHT, GetAxis("HIDAnalogRightX", true));
        OnButtonChanged(BUTTON_ANALOG_RIGHT_DOWN, GetAxis("HIDAnalogRightY", true));
    }

    public override bool GetButton(string buttonName)
    {
        if (ControllerMgr.IsDirectionButton(buttonName))
        {
            return GetDirectionButton(buttonName);
        }

        switch (buttonName)
        {
            case GameButtons.CAMERA_ROTATE_CLOCKWISE:
                {
                    // The Y passed here comes from GetAxis and is negated, and the E and W tests
                    // need Y inside the dead zone. Example: X 0.5 and raw Y -0.2 give Y 0.2, which
                    // counts as up, so a diagonal push does not rotate the camera.
                    return ControllerMgr.GetDirectionButton(GameButtons.DIRECTION_E, GetAxis(AXIS_ANALOG_RIGHT_X), GetAxis(AXIS_ANALOG_RIGHT_Y), axisButtonSensitivity);
                }

            case GameButtons.CAMERA_ROTATE_ANTICLOCKWISE:
                {

                    return ControllerMgr.GetDirectionButton(GameButtons.DIRECTION_W, GetAxis(AXIS_ANALOG_RIGHT_X), GetAxis(AXIS_ANALOG_RIGHT_Y), axisButtonSensitivity);
                }

            default:
                break;
        }

        // The mapping table starts empty and nothing here fills it, so names other than directions
        // and camera keys return false.
        string hashValue = GetButtonEnum(buttonName);
        if (string.IsNullOrEmpty(hashValue))
        {
            return false;
        }

        return Input.GetButton(hashValue);
    }

    public override float GetAxis(int axisId)
    {
        // axisId 为 0 和 1 为左摇杆
        // axisId 为 2 和 3 为右摇杆
        switch (axisId)
        {
            case AXIS_ANALOG_LEFT_X:
                return Input.GetAxis("HIDAnalogLeftX");

            case AXIS_ANALOG_LEFT_Y:
                // Y is negated so the reported axis is positive when pushed up, matching the
                // up/down rule in UpdateButtons.
                return -Input.GetAxis("HIDAnalogLeftY");

            case AXIS_ANALOG_RIGHT_X:
                return Input.GetAxis("HIDAnalogRightX");

            case AXIS_ANALOG_RIGHT_Y:
                return -Input.GetAxis("HIDAnalogRightY");

        }
        // Any other axis id reads as 0, so it never beats a real value in
        // ControllerMgr.InstanceGetAxis.
        return 0f;
    }

    /// <summary>
    /// Passes raw, un-negated Y, so the N/S tests in ControllerMgr.GetDirectionButton see this axis
    /// with its raw sign.
    /// </summary>
    private bool GetDirectionButton(string buttonName)
    {
        float x = Input.GetAxis("HIDAnalogLeftX");
        float y = Input.GetAxis("HIDAnalogLeftY");

        return ControllerMgr.GetDirectionButton(buttonName, x, y, axisButtonSensitivity);
    }

    private string GetButtonEnum(string buttonName)
    {
        object hashObject = m_buttonMapping[buttonName];
        // A name with no entry in the Hashtable reads back as null.
        if (hashObject == null)
        {
            return null;
        }

        // Entries are cast straight to string, so the table may hold only string values.
        return (string)hashObject;
    }
}
