/*
 * Holds the icon, highlight and pass tag sprites of one arena entry, with no behaviour of its own.
 */
using UnityEngine;

public class UIArena : MonoBehaviour {

    public UISprite icon;
    public UISprite highLight;
    public UISprite passTag;
}
