/// <summary>
/// Something the controller moves the focus through (ControllerMgr.currentTarget). Each method
/// returns whether it handled the input.
/// </summary>
public interface INavigable
{
    bool Confirm();
    bool IsSwitchSectionByLeftRightKey();
    bool NextElement();
    bool PreviousElement();
    bool NextSection();
    bool PerviousSection();
}
