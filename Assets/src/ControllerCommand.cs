/// <summary>
/// Button ids of the navigation commands, in the same id space as AbstractController.BUTTON_*.
/// </summary>
public static class ControllerCommand
{
    public const int Left = AbstractController.BUTTON_LEFT;
    public const int Right = AbstractController.BUTTON_RIGHT;
    public const int CardRotateClockWise = AbstractController.BUTTON_ROTATE_CLOCKWISE;
    public const int CardRotateAntiClockWise = AbstractController.BUTTON_ROTATE_ANTICLOCKWISE;
}
