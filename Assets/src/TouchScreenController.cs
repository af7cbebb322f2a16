using UnityEngine;

/// <summary>
/// The touch screen as a controller: while enabled for rotation, a horizontal drag holds the
/// rotate buttons (to the left clockwise, to the right anticlockwise).
/// </summary>
public class TouchScreenController : AbstractController
{
    public enum SwipeToButtonType
    {
        None,
        ForRotate,
    }

    /// <summary>
    /// Pixels the finger must move in one frame to count as a drag.
    /// </summary>
    public float dragThreshold = 2f;

    private static TouchScreenController s_instance;

    public static TouchScreenController Instance
    {
        get { return s_instance; }
    }

    private SwipeToButtonType m_type = SwipeToButtonType.None;
    private Vector3 m_lastPosition;

    void Awake()
    {
        s_instance = this;
        InitButtonState();
    }

    public void Enable(SwipeToButtonType type)
    {
        m_type = type;
        m_lastPosition = Input.mousePosition;
    }

    public void Disable()
    {
        m_type = SwipeToButtonType.None;
        OnButtonChanged(BUTTON_ROTATE_CLOCKWISE, false);
        OnButtonChanged(BUTTON_ROTATE_ANTICLOCKWISE, false);
    }

    void Update()
    {
        if (m_type == SwipeToButtonType.ForRotate)
        {
            Vector3 position = Input.mousePosition;
            float dx = Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) ? position.x - m_lastPosition.x : 0f;
            m_lastPosition = position;

            OnButtonChanged(BUTTON_ROTATE_CLOCKWISE, dx < -dragThreshold);
            OnButtonChanged(BUTTON_ROTATE_ANTICLOCKWISE, dx > dragThreshold);
        }
        UpdateButtonState();
    }

    public override bool GetButton(string buttonName)
    {
        return false;
    }
}
