/*
 * Shows a grey-out layer with a see-through hole through a single static instance. Show loads the
 * element if no instance exists, then sizes the hole and its four blocking colliders. It also
 * records whether the layer should hide when a given screen is entered, and the screen-change
 * handler acts on that. SetArrow places and rotates a pointer anchor, which HideMe deactivates
 * together with the layer.
 */
using UnityEngine;

public class UIGreyOut : MonoBehaviour {

	public Transform hole;

	public BoxCollider leftFilter;
	public BoxCollider rightFilter;
	public BoxCollider bottomFilter;
	public BoxCollider upFilter;
	public static UIGreyOut s_instance;

	private bool m_hideWhenSwitchScreen;
	public UIObjects.UIScreen m_targetScreen;
	public UIAnchor arrowAnchor;

	private Vector3 resetLocalPos = new Vector3(0, 0, 0);
	/// <summary>
	/// The scale used when Show receives Vector3.zero.
	/// </summary>
	private Vector3 resetLocalScale = new Vector3(2000, 1800, 1);
	private float holePicWidth = 666f;
	/// <summary>
	/// Ratio for GetHolehalfWidth: holeWidth units of hole per holePicWidth units of image. For
	/// example, a scale of 1332 gives 104.
	/// </summary>
	private float holeWidth = 52;
	
	void Awake()
	{
		s_instance = this;
		TUIScreenMgr.OnScreenChanged += HandleOnScreenChanged;
	}
	
	void OnDestroy()
	{
		TUIScreenMgr.OnScreenChanged -= HandleOnScreenChanged;
	}
	
	/// <summary>
	/// toScreen is the screen being entered; the overlay hides only when it is the target and hiding
	/// was asked for.
	/// </summary>
	void HandleOnScreenChanged (UIObjects.UIScreen fromScreen, UIObjects.UIScreen toScreen)
	{
		if (m_hideWhenSwitchScreen && toScreen == m_targetScreen)
		{
			Hide();
		}
	}

	public void SetHolePosition(GameObject relativeObj, float anchorOffsetX, float anchorOffsetY)
	{
	}
	
	public void SetHoleScale(Vector3 scale)
	{
		hole.localScale = scale;

		// Each filter spans the scale minus the scaled hole half-width on its own axis. The
		// default 2000 by 1800 gives side filters of about 1843.8 by 1800 and top and bottom
		// filters of 2000 by about 1659.5.
		leftFilter.size = new Vector3(scale.x - GetHolehalfWidth(scale.x), scale.y, 1f);
		rightFilter.size = new Vector3(scale.x - GetHolehalfWidth(scale.x), scale.y, 1f);
		bottomFilter.size = new Vector3(scale.x, scale.y - GetHolehalfWidth(scale.y), 1f);
		upFilter.size = new Vector3(scale.x, scale.y - GetHolehalfWidth(scale.y), 1f);
	}

	public float GetHolehalfWidth(float picWidth)
	{
		return (picWidth / holePicWidth) * holeWidth;
	}

	public void ShowDialog(GameObject relativeObj, float anchorOffsetX, float anchorOffsetY, Vector3 scale)
	{
		gameObject.SetActive(true);
		s_instance.SetHolePosition(relativeObj, anchorOffsetX, anchorOffsetY);
		s_instance.SetHoleScale(scale);
	}

	public static void Show()
	{
		Show(0, 0, Vector3.zero, false, UIObjects.UIScreen.Root);
	}

	public static void Show(float anchorOffsetX, float anchorOffsetY, Vector3 scale, bool hideWhenSwitchScreen = false,
	                        UIObjects.UIScreen targetScreen = UIObjects.UIScreen.Root)
	{
		Show (null, anchorOffsetX, anchorOffsetY, scale, hideWhenSwitchScreen, targetScreen);
	}
	
	public static void Show(GameObject relativeObj, float anchorOffsetX, float anchorOffsetY, Vector3 scale,
	                        bool hideWhenSwitchScreen = false, UIObjects.UIScreen targetScreen = UIObjects.UIScreen.Root)
	{
		if(s_instance == null)
		{
			// s_instance is dereferenced right after this, so the load has to create the layer and
			// run its Awake.
			ScreenFactory.Instance.LoadElement(UIObjects.UIScreen.DialogGreyOut, true);
		}

		if (scale == Vector3.zero)
		{
			s_instance.ShowDialog(relativeObj, anchorOffsetX, anchorOffsetY, s_instance.resetLocalScale);
		}
		else
		{
			s_instance.ShowDialog(relativeObj, anchorOffsetX, anchorOffsetY, scale);
		}
		// The hide-on-switch settings are applied after showing and replace earlier ones; the
		// defaults, false with Root, turn auto-hide off.
		s_instance.SetHideWhenSwitchScreen(hideWhenSwitchScreen);
		s_instance.SetTargetScreen(targetScreen);
	}
	
	public static void Hide()
	{
		if(s_instance == null)
			return;
		
		s_instance.HideMe();
	}
	
	public void HideMe()
	{
		gameObject.SetActive(false);
		arrowAnchor.gameObject.SetActive(false);
	}
	
	public void ShowMe()
	{
		gameObject.SetActive(true);
	}

	public void SetHideWhenSwitchScreen(bool val)
	{
		m_hideWhenSwitchScreen = val;
	}

	public void SetTargetScreen(UIObjects.UIScreen targetScreen)
	{
		m_targetScreen = targetScreen;
	}

    public void SetArrowPos(float offsetX, float offsetY, float rotationZ)
    {
        arrowAnchor.relativeOffset = new Vector2(offsetX, offsetY);
		// Only the z rotation comes from the caller; x and y are set to 1 degree.
		arrowAnchor.transform.localEulerAngles = new Vector3(1, 1, rotationZ);
        // show arrow_anchor if arrow_anchor is inactive
        if (!arrowAnchor.gameObject.activeSelf)
        {
            arrowAnchor.gameObject.SetActive(true);
        }
    }

    public static void SetArrow(float offsetX, float offsetY, float rotationZ)
    {
        s_instance.SetArrowPos(offsetX, offsetY, rotationZ);
    }
}
