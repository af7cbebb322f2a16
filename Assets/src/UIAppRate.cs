/*
 * Handles the buttons of the rate-app prompt: rating opens the store page, writing switches to the
 * feedback screen, and closing or Back dismisses the prompt.
 */
using UnityEngine;

public class UIAppRate : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void RateApp()
	{
		// The prompt is closed before the store is opened.
		TUIScreenMgr.Instance.CloseCurrentScreen(false);

		// If opening the market URI throws, the web store page is opened instead.
		try {
			Application.OpenURL("market://details?id=com.lorvivel.tapchampions");
		}
		catch{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.lorvivel.tapchampions");
		}
	}

	public void WriteEmail()
	{
		TUIScreenMgr.Instance.SwitchScreen(UIObjects.UIScreen.ScreenFeedBack, false);
	}

	public void CloseAppRate()
	{
		TUIScreenMgr.Instance.CloseCurrentScreen(false);
	}

    public void OnAndroidBackPressed()
    {
        CloseAppRate();
    }
}
