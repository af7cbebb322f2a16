/*
 * Runs a single full-screen color flash: a sprite fades in from transparent to a peak alpha, fades
 * back out, then is turned off. The Flash overloads store their settings and pass them down to the
 * plain Flash(Color), which starts the fade-in. The static Show overloads forward to whichever
 * instance last ran Awake. A black background is shown separately by ShowBlackBg and is switched
 * off again each time the object is enabled.
 */
using UnityEngine;

public class UIEvolve: MonoBehaviour
{
	float m_showAlpha = 1;		//显示的Alpha
	float m_showSpeed = 1f;	//显示的速度
	float m_stayTime = 0.1f;	//停留时间
	float m_hideSpeed = 1f;	//隐藏的速度
	float m_delayTime = 0f;		//显示前延迟
	
	public UISprite flashSprite;			//闪烁Sprite-黄
	public UISprite blackBg;				//闪烁Sprite-黑
	
	private bool m_isPlaying = false;		//是否在播放闪烁效果
	
	private static UIEvolve m_instance = null;

	const string BG_RED = "bg_red";
	const string BG_WHITE = "bg_white";

	public static UIEvolve Instance{get{return m_instance;}}

    /// <summary>
    /// Instance stays null until an Awake runs, so a static Show call before then throws a null
    /// reference.
    /// </summary>
    void Awake() { m_instance = this; }

	void OnEnable()
	{
		CloseBlackBg();
	}

	//闪烁指定颜色
	public void Flash(Color color)
	{
		// Calls made while a flash is running are dropped, but the overloads still store their
		// speeds, alpha and delay for later flashes.
		if(m_isPlaying)return;
		
		flashSprite.gameObject.SetActive(true);
		flashSprite.color = color;
		flashSprite.alpha = 0; //从全透明逐渐显示
		m_isPlaying = true;
		this.Show();
	}
	
	//闪烁指定颜色，自定义显示和隐藏速度
	public void Flash(Color color, float showSpeed, float hideSpeed)
	{
		m_showSpeed = showSpeed;
		m_hideSpeed = hideSpeed;
		Flash(color);
	}
	
	//闪烁指定颜色，自定义显示速度、隐藏速度、最大Alpha、延迟时间
	public void Flash(Color color, float showSpeed, float hideSpeed, float showAlpha, float delayTime)
	{
		m_showAlpha = showAlpha;
		m_delayTime = delayTime;
		Flash(color, showSpeed, hideSpeed);
	}
	
	//闪烁指定颜色，自定义显示速度、停留时间、隐藏速度、最大Alpha、延迟时间
	public void Flash(Color color, float showSpeed, float hideSpeed, float showAlpha, float delayTime, float stayTime)
	{
		m_stayTime = stayTime;
		Flash(color, showSpeed, hideSpeed, showAlpha, delayTime);
	}
	
	//显示
	private void Show()
	{
		flashSprite.alpha = 0;
		// The second argument is the tween duration in seconds, so a showSpeed of 0.5 fades in
		// over half a second.
		TweenAlpha t = TweenAlpha.Begin(flashSprite.gameObject, m_showSpeed, m_showAlpha);
		t.delay = 0f;
		// The callback is found by the method name "Hide", so renaming Hide breaks the chain.
		// oneShot removes it after it fires, so when Hide reuses the same tween component, that
		// finish calls only Reset.
		EventDelegate onFinished = new EventDelegate(this, "Hide");
		onFinished.oneShot = true;
		t.AddOnFinished(onFinished);
	}
	
	private void Hide()
	{
		// Fades from whatever alpha the fade-in reached down to 0 over m_hideSpeed seconds.
		TweenAlpha t = TweenAlpha.Begin(flashSprite.gameObject, m_hideSpeed, 0f);
		t.delay = 0f;
		EventDelegate onFinished = new EventDelegate(this, "Reset");
		onFinished.oneShot = true;
		t.AddOnFinished(onFinished);
	}

	private void UpdateSpriteAlpha(float val)
	{
		flashSprite.alpha = val;
	}
	
	private void Reset()
	{
		// A new Flash is accepted only after this flag is cleared.
		m_isPlaying = false;
		flashSprite.gameObject.SetActive(false);
	}
		
	//闪烁指定颜色:静态方法
	public static void Show(Color color)
	{
		Instance.Flash(color);
	}
	
	//闪烁指定颜色：静态方法，自定义显示和隐藏速度
	public static void Show(Color color, float showSpeed, float hideSpeed)
	{
		Instance.Flash(color, showSpeed, hideSpeed);
	}
	
	//闪烁指定颜色：静态方法，自定义显示速度、隐藏速度、最大Alpha、延迟时间
	public static void Show(Color color, float showSpeed, float hideSpeed, float showAlpha, float delayTime)
	{
		Instance.Flash(color, showSpeed, hideSpeed, showAlpha, delayTime);
	}
	
	//闪烁指定颜色：静态方法，自定义显示速度、停留时间、隐藏速度、最大Alpha、延迟时间
	public static void Show(Color color, float showSpeed, float hideSpeed, float showAlpha, float delayTime, float stayTime)
	{
		Instance.Flash(color, showSpeed, hideSpeed, showAlpha, delayTime, stayTime);
	}

	public void ShowBlackBg(float showSpeed, float showAlpha)
	{
		blackBg.gameObject.SetActive(true);
		blackBg.alpha = 0;
		// The black background stays at showAlpha until the next OnEnable turns it off.
		TweenAlpha t = TweenAlpha.Begin(blackBg.gameObject, showSpeed, showAlpha);
	}

	private void CloseBlackBg()
	{
		blackBg.gameObject.SetActive(false);
	}
}
