using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button that does nothing while the UI operation is disabled, plays the click sound when the
/// click is useful (the disabled-button sound when not), and runs its onClick delegates.
/// </summary>
public class UIButtonImprove : MonoBehaviour
{
    public static bool GlobalDisabled { get; set; }

    public bool usefulClickSound = true;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (GlobalDisabled)
            return;

        if (usefulClickSound)
            PlaySound.PlaySFX_ButtonClick();
        else
            PlaySound.PlaySFX_DisableButton();

        EventDelegate.Execute(onClick);
    }
}
