/// <summary>
/// Button ids for UI input, in AbstractController's id space: the face, shoulder and menu buttons
/// are AbstractController's, DIRECTION_* the left stick, DPAD_* the pad.
/// </summary>
public static class UIButtons
{
    /// <summary>
    /// Each constant is the AbstractController id of the same button, so a UIButtons id can go
    /// straight into TUIKey.buttonId, which ControllerMgr.GetButtonDown checks each frame.
    /// </summary>
    public const int BUTTON_A = AbstractController.BUTTON_A;
    public const int BUTTON_B = AbstractController.BUTTON_B;
    public const int BUTTON_X = AbstractController.BUTTON_X;
    public const int BUTTON_Y = AbstractController.BUTTON_Y;
    public const int BUTTON_L1 = AbstractController.BUTTON_L1;
    public const int BUTTON_L2 = AbstractController.BUTTON_L2;
    public const int BUTTON_R1 = AbstractController.BUTTON_R1;
    public const int BUTTON_R2 = AbstractController.BUTTON_R2;
    public const int BUTTON_BACK = AbstractController.BUTTON_BACK;
    public const int BUTTON_START = AbstractController.BUTTON_START;

    /// <summary>
    /// The left stick's four directions are AbstractController's analog button ids, so a binding
    /// treats a push of the stick like a press of a button.
    /// </summary>
    public const int DIRECTION_UP = AbstractController.BUTTON_ANALOG_LEFT_UP;
    public const int DIRECTION_DOWN = AbstractController.BUTTON_ANALOG_LEFT_DOWN;
    public const int DIRECTION_LEFT = AbstractController.BUTTON_ANALOG_LEFT_LEFT;
    public const int DIRECTION_RIGHT = AbstractController.BUTTON_ANALOG_LEFT_RIGHT;

    public const int DPAD_UP = AbstractController.BUTTON_UP;
    public const int DPAD_DOWN = AbstractController.BUTTON_DOWN;
    public const int DPAD_LEFT = AbstractController.BUTTON_LEFT;
    public const int DPAD_RIGHT = AbstractController.BUTTON_RIGHT;
}
