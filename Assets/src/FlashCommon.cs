/*
 * Flashes a full-screen colored sprite. Its alpha rises from 0 to a peak after an optional delay,
 * holds for a stay time, then fades back to 0. The timing runs through iTween, which calls
 * UpdateSpriteAlpha on each step and invokes Hide and then Reset by name as completion messages.
 * Instance fetches the element from the screen factory on every access, and the static Show
 * overloads forward to Flash. The overloads with more arguments set their fields and chain down to
 * Flash(Color).
 */
using UnityEngine;

public class FlashCommon : MonoBehaviour 
{
	public static FlashCommon Instance
	{
		get
		{
			GameObject dialog = ScreenFactory.Instance.LoadElement(UIObjects.UIScreen.FlashCommon, true);
			return dialog.GetComponent<FlashCommon>();
		}
	}

	public UISprite flashSprite;
	private const string BG_RED = "bg_red";
	private const string BG_WHITE = "bg_white";
	/// <summary>
	/// stay progress duration
	/// </summary>
	private float m_stayTime;
	/// <summary>
	/// delay duration
	/// </summary>
	private float m_delayTime;

	private bool m_isPlaying;

	/// <summary>
	/// These defaults are restored by Reset after each flash, so custom values apply to one flash
	/// only.
	/// </summary>
	private float m_showSpeed = 0.01f;
	private float m_showAlpha = 0.5f;
	private float m_hideSpeed = 0.01f;

	public void Flash(Color color) 
	{
		// While a flash runs, new calls are dropped. The longer overloads have still already
		// overwritten the timing fields, and a pending Hide will read them.
		if(m_isPlaying)
			return;

		flashSprite.gameObject.SetActive(true);
		flashSprite.color = color;
		flashSprite.alpha = 0;
		m_isPlaying = true;
		Show();
	}

	public void Flash(Color color, float showSpeed, float hideSpeed)
	{
		m_showSpeed = showSpeed;
		m_hideSpeed = hideSpeed;
		Flash(color);
	}

	public void Flash(Color color, float showSpeed, float hideSpeed, float showAlpha, float delayTime)
	{
		m_showAlpha = showAlpha;
		m_delayTime = delayTime;
		Flash(color, showSpeed, hideSpeed);
	}
	
	public void Flash(Color color, float showSpeed, float hideSpeed, float showAlpha, float delayTime, float stayTime)
	{
		m_stayTime = stayTime;
		Flash(color, showSpeed, hideSpeed, showAlpha, delayTime);
	}
	
	private void Show()
	{
		// The speed values are durations in seconds, passed to iTween as time. The default of 0.01
		// makes the rise almost instant.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", m_showAlpha, "time", m_showSpeed,
		                                       "easetype", iTween.EaseType.easeOutQuad, "onupdate", "UpdateSpriteAlpha",
		                                       "oncomplete", "Hide", "delay", m_delayTime));
	}

	private void Hide()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", m_showAlpha, "to", 0f, "time", m_hideSpeed,
		                                       "easetype", iTween.EaseType.easeOutQuad, "onupdate", "UpdateSpriteAlpha",
		                                       "delay", m_stayTime, "oncomplete", "Reset"));
	}

	private void UpdateSpriteAlpha(float val)
	{
		flashSprite.alpha = val;
	}

	private void Reset()
	{
		m_showSpeed = 0.01f;
		m_showAlpha = 0.5f;
		m_stayTime = 0;
		m_hideSpeed = 0.01f;
		m_delayTime = 0;
		m_isPlaying = false;
		flashSprite.gameObject.SetActive( false );
	}

	public static void Show(Color color)
	{
		Instance.Flash(color);
	}

	public static void Show(Color color, float showSpeed, float hideSpeed)
	{
		Instance.Flash(color, showSpeed, hideSpeed);
	}

	public static void Show(Color color, float showSpeed, float hideSpeed, float showAlpha, float delayTime)
	{
		Instance.Flash(color, showSpeed, hideSpeed, showAlpha, delayTime);
	}

	public static void Show(Color color, float showSpeed, float hideSpeed, float showAlpha, float delayTime, float stayTime)
	{
		Instance.Flash(color, showSpeed, hideSpeed, showAlpha, delayTime, stayTime);
	}
}
