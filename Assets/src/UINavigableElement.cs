using UnityEngine;

/// <summary>
/// One element of a UINavigableSection. Focus and confirm reach the element's own object as the
/// messages OnFocus(bool) and OnClick, so a TUIItem on it is focused and clicked as by a touch.
/// </summary>
public class UINavigableElement : MonoBehaviour
{
    public UINavigableSection Section { get; set; }

    public virtual void SetFocus(bool focus, bool playSound)
    {
        if (focus && playSound && SoundEffectsSettingState.soundEffectsOn && ControllerMgr.Instance != null)
            NGUITools.PlaySound(ControllerMgr.Instance.moveButtonClip);

        SendMessage("OnFocus", focus, SendMessageOptions.DontRequireReceiver);
    }

    public virtual bool Confirm()
    {
        SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
