// Placeholder until issue 13: a button that plays its click sound only when the click is useful, and is disabled with the UI operation.
using UnityEngine;

public class UIButtonImprove : MonoBehaviour
{
    public static bool GlobalDisabled { get; set; }

    public bool usefulClickSound;
}
