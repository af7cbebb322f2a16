using System;
using UnityEngine;

/// <summary>
/// A key binding of a TUIFocusable: when the controller button goes down, the message is sent to
/// the receiver.
/// </summary>
[Serializable]
public class TUIKey
{
    public int buttonId = AbstractController.BUTTON_INVALID;   // a UIButtons id

    public GameObject receiver;

    public string message;

    /// <summary>
    /// True when the button went down this frame and the message was sent.
    /// </summary>
    public bool DealKey()
    {
        if (receiver == null || string.IsNullOrEmpty(message))
            return false;

        if (!ControllerMgr.GetButtonDown(buttonId))
            return false;

        receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
