/*
 * Keeps both launch logos hidden from Awake until DisplayLogo is called. It then sets the
 * localized sprite name and either fades both logos in over duration seconds or shows them at
 * once. With no instance, the call does nothing.
 */
using UnityEngine;

public class LogoImgMgr : MonoBehaviour 
{

	public UISprite commonLogo;
	public UISprite localizedLogo;
	static LogoImgMgr s_instance;

	public float duration = 0.3f;

	void Awake()
	{
		s_instance = this;
		commonLogo.alpha = 0;
		localizedLogo.alpha = 0;
	}
	
	void _displayLogo(bool playAnimation)
	{
        localizedLogo.spriteName = Localization.Localize("Logo_Launch");
		if (playAnimation)
		{
			TweenAlpha.Begin(commonLogo.gameObject, duration, 1);
			TweenAlpha.Begin(localizedLogo.gameObject, duration, 1);
		}
		else
		{
			commonLogo.alpha = 1;
			localizedLogo.alpha = 1;
		}
	}

	public static void DisplayLogo(bool playAnimation)
	{
		if(s_instance == null)
			return;
		
		s_instance._displayLogo(playAnimation);
	}
}
