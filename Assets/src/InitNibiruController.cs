/*
 * Shows a help picture for one controller type and dismisses it on the next press of any of ten
 * buttons. Awake publishes the instance and Start calls Show. Show writes 0 under KEY_INIT_NIBIRU,
 * activates context and loads the localized texture, then sets isShow. Update does nothing until
 * isShow is true. It then calls Hide on a press, which clears the flag and asks TUIScreenMgr to
 * close whatever screen is current.
 */
using System;
using UnityEngine;

public class InitNibiruController : MonoBehaviour
{
    public const string KEY_INIT_NIBIRU = "InitNibiru";

    public GameObject context;

    public UITexture nibiruController;

    public UILabel hintLabel;

    private bool isShow = false;

    private static InitNibiruController s_instance;

    public static InitNibiruController Instance
    {
        get
        {
            return s_instance;
        }
    }

	void Awake()
	{
		// Overwritten without any check, so the most recently awakened component becomes Instance.
		s_instance = this;
	}
	
	void Start()
	{
        Show();
    }

    public void Show()
    {
        // Written on every Show, not only the first one.
        PlayerPrefs.SetInt(KEY_INIT_NIBIRU, 0);

        if(!context.activeSelf)
        {
            context.SetActive(true);
        }

        ShowNibiruController();

        isShow = true;
    }

    public void Hide()
    {
        isShow = false;
        // Closes the current screen as TUIScreenMgr sees it, which need not be the screen holding
        // this component.
        TUIScreenMgr.Instance.CloseCurrentScreen(false, null);
    }

    private void ShowNibiruController()
    {
        string lang = Localization.language;
        // The enum is concatenated by member name. With a language of "English" the path becomes
        // "Images/ControlHelp_Nibiru_English". If no such resource exists, Resources.Load returns
        // null and the texture is cleared.
        string path = "Images/ControlHelp_" + Devices.Type.Nibiru + "_" + lang;

        Texture2D texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;

        nibiruController.mainTexture = texture;
    }

    private void Update()
    {
        if (!isShow)
        {
            return;
        }

        // Any one of these ten buttons dismisses the picture. Because each is read through
        // GetButtonDown, one press acts only on its first frame.
        if(ControllerMgr.GetButtonDown(UIButtons.BUTTON_START) ||
            ControllerMgr.GetButtonDown(UIButtons.BUTTON_X) ||
            ControllerMgr.GetButtonDown(UIButtons.BUTTON_Y) ||
            ControllerMgr.GetButtonDown(UIButtons.BUTTON_BACK) ||
            ControllerMgr.GetButtonDown(UIButtons.BUTTON_L1) ||
            ControllerMgr.GetButtonDown(UIButtons.BUTTON_L2) ||
            ControllerMgr.GetButtonDown(UIButtons.BUTTON_R1) ||
            ControllerMgr.GetButtonDown(UIButtons.BUTTON_R2) ||
            ControllerMgr.GetButtonDown(UIButtons.BUTTON_A) ||
            ControllerMgr.GetButtonDown(UIButtons.BUTTON_B))
        {
            OnClick();
        }
    }

    private void OnClick()
    {
        Hide();
    }
}
