// Stand-in for FingerGestures: reads Input each frame and sends OnFingerDown to the objects of the enabled FingerDownDetectors; gestures are data only (no drag/swipe recognition).
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    /// <summary>
    /// Declared with Vector3 as the game's filters are (the library's own takes a Vector2).
    /// </summary>
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector3 position);

    public enum SwipeDirection
    {
        Right,
        Left
    }

    public class Finger
    {
        public Vector2 Position { get; internal set; }
    }

    public static GlobalTouchFilterDelegate GlobalTouchFilter { get; set; }

    private static FingerGestures s_instance;
    private readonly Finger[] m_fingers = new Finger[10];
    private readonly List<FingerDownDetector> m_detectors = new List<FingerDownDetector>();

    /// <summary>
    /// The one instance, on a GameObject of its own made at first use.
    /// </summary>
    public static FingerGestures Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("FingerGestures");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<FingerGestures>();
            }
            return s_instance;
        }
    }

    internal static void AddDetector(FingerDownDetector detector)
    {
        Instance.m_detectors.Add(detector);
    }

    internal static void RemoveDetector(FingerDownDetector detector)
    {
        if (s_instance != null)
        {
            s_instance.m_detectors.Remove(detector);
        }
    }

    // The engine stand-in gives every press as a touch.
    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            // Only touches that have just begun are read, so nothing follows a finger's moves or
            // lift and no gesture is ever recognized, unlike FingerGestures, which tracks every
            // touch phase.
            if (touch.phase == TouchPhase.Began)
            {
                FingerDown(touch.fingerId, touch.position);
            }
        }
    }

    private void FingerDown(int index, Vector2 position)
    {
        if (index < 0 || index >= m_fingers.Length)
        {
            return;
        }
        if (m_fingers[index] == null)
        {
            m_fingers[index] = new Finger();
        }
        Finger finger = m_fingers[index];
        finger.Position = position;
        if (GlobalTouchFilter != null && !GlobalTouchFilter(index, new Vector3(position.x, position.y, 0f)))
        {
            return;
        }
        FingerDownEvent e = new FingerDownEvent { Finger = finger, Position = position };
        foreach (FingerDownDetector detector in m_detectors.ToArray())
        {
            if (detector != null && detector.enabled && detector.gameObject.activeInHierarchy)
            {
                detector.gameObject.SendMessage("OnFingerDown", e, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

/// <summary>
/// Put on an object whose scripts want OnFingerDown(FingerDownEvent) (the TouchNotifier's).
/// </summary>
public class FingerDownDetector : MonoBehaviour
{
    void OnEnable()
    {
        FingerGestures.AddDetector(this);
    }

    void OnDisable()
    {
        FingerGestures.RemoveDetector(this);
    }
}

public class FingerEvent
{
    public FingerGestures.Finger Finger { get; internal set; }
    public Vector2 Position { get; internal set; }
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerList
{
    private readonly List<FingerGestures.Finger> m_fingers = new List<FingerGestures.Finger>();

    public FingerGestures.Finger this[int index]
    {
        get { return m_fingers[index]; }
    }
}

public class Gesture
{
    public FingerList Fingers { get; internal set; }
    public GameObject Selection { get; internal set; }
    public GameObject StartSelection { get; internal set; }
}

public enum ContinuousGesturePhase
{
    Started,
    Updated,
    Ended
}

public class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; internal set; }
}

public class DragGesture : ContinuousGesture
{
    public Vector2 DeltaMove { get; internal set; }
}

public class SwipeGesture : Gesture
{
    public FingerGestures.SwipeDirection Direction { get; internal set; }
}
