using UnityEngine;
using static UIObjects;

public class ButtonShowDialog : MonoBehaviour
{
    public UIScreen dialog;
    /// <summary>
    /// Plays the click sound, then pops up the dialog assigned in the inspector.
    /// </summary>
    public void OnClick()
    {
        PlaySound.PlaySFX_ButtonClick();
        TUIScreenMgr.Instance.PopUpScreen(dialog, true);
    }
}
