/// <summary>
/// Controller button named by a ControllerConfiguration entry; the code names no member.
/// </summary>
public enum ControllerButtonType
{
}
