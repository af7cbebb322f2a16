/*
 * Turns finger-down events into a game-wide touch signal and a touch-interval value. A global
 * filter drops touches over the UI, and finger-downs within 0.04 s of the previous one are
 * ignored. Each accepted touch raises OnFingerTouched and restarts an update that reschedules
 * itself every 0.05 s, publishing the seconds since the last touch as touchSpeed. Static helpers
 * turn the last finger position into a world position.
 */
using UnityEngine;
using System;


public class TouchNotifier : MonoBehaviour {

    public static Action<bool> OnFingerTouched;
    public static bool setTouchActive = true;
    public static float touchSpeed = 1.0f;
    public static Action<float> OnTouchSpeedChanged;

    public float lastRecordTime;
    static FingerDownEvent m_FingerDownEvent;
    public static Vector2 s_figerPos;


	float m_lastTouchTime = 0;
	public bool m_tempTouched = false;

	static TouchNotifier s_instence;

	public static TouchNotifier instence
	{
		get{ return s_instence; }
	}

    void Awake()
    {
        s_instence = this;
    }

    void Start ()
	{
        FingerGestures.GlobalTouchFilter = new FingerGestures.GlobalTouchFilterDelegate(FingerGesturesGlobalFilter);
    }

    bool FingerGesturesGlobalFilter(int fingerIndex, Vector3 position)
    {
        // A touch that hits the UI camera is filtered out, so only touches outside the UI reach
        // gesture handling.
        return !UICamera.Raycast(position);
    }

    void OnFingerDown(FingerDownEvent e)
    {
        // Uses real time, so the debounce is not affected by time scale.
        if (Time.realtimeSinceStartup - m_lastTouchTime <= 0.04f)
        {
            return;
        }
        m_lastTouchTime = Time.realtimeSinceStartup;

        m_FingerDownEvent = e;
        s_figerPos = m_FingerDownEvent.Finger.Position;
        TriggerFingerTouched( true );
    }

	public void TriggerUpdateTouchSpeed()
	{
		m_tempTouched = true;
		UpdateTouchSpeed();
	}

	public static void TriggerFingerTouched( bool showEffect )
	{
		if(!setTouchActive)
		{
			return;
		}

		// Relies on the instance set in Awake, so it needs a TouchNotifier in the scene.
		TouchNotifier.instence.TriggerUpdateTouchSpeed();

	    if (OnFingerTouched != null)
	    {
		    OnFingerTouched(showEffect);
	    }

	}

	void UpdateTouchSpeed()
	{
		// Cancels the pending tick so that a touch restarts the 0.05 s chain instead of running a
		// second one beside it.
		if (IsInvoking("UpdateTouchSpeed"))
		{
			CancelInvoke("UpdateTouchSpeed");
		}

		if(lastRecordTime <= 0)
		{
            touchSpeed = 1.0f;
		}
		else
		{
			 // Holds an elapsed interval: after a touch at 10.0 the ticks give 0.05, then 0.10,
			 // growing until the next touch.
			 touchSpeed = Time.realtimeSinceStartup - lastRecordTime;
		}
			
		if(m_tempTouched)
		{
			lastRecordTime = Time.realtimeSinceStartup;
		}
		m_tempTouched = false;

        if(OnTouchSpeedChanged != null)
        {
            OnTouchSpeedChanged(touchSpeed);
        }

		Invoke("UpdateTouchSpeed", 0.05f);
	}

    public static Vector3 TouchPosion
    {
        get
        {
            return GetWorldPosition_InUISpace(s_figerPos);
        }
    }

    static Vector3 GetWorldPosition_InUISpace(Vector2 screenPos)
    {
        Camera[] cams = Camera.allCameras;
        foreach (var cam in cams)
        {
            if (cam.gameObject.name == "CameraForUI(Back)")
            {
                return GetWorldPostion( cam, screenPos );
            }
        }

        return GetWorldPostion(Camera.allCameras[0], screenPos);
    }


    public static Vector3 GetWorldPostion( Camera camera, Vector2 screenPos )
    {
        Ray ray = camera.ScreenPointToRay( screenPos );
        // t is where the ray meets the z = 0 plane, and the point returned is halfway there:
        // origin z -10 and direction z 1 give t 10 and a point at z -5.
        float t = -ray.origin.z / ray.direction.z;

        return ray.GetPoint( t / 2 );
    }


    public static Vector2 GetFingerPosition()
    {
        return m_FingerDownEvent.Finger.Position;
    }

    public static Vector2 GetFingerPositionRandomly()
    {

        float offsetX = RandomUtil.GetRandomFloat( 100, -50 );
        float offsetY = RandomUtil.GetRandomFloat( 100, -50 );
        // Each offset is pushed 10 further from zero, so 3 becomes 13, -3 becomes -13 and 0
        // becomes -10.
        if( offsetX > 0 )
        {
            offsetX += 10;
        }
        else
        {
            offsetX -= 10;
        }

        if( offsetY > 0 )
        {
            offsetY += 10;
        }
        else
        {
            offsetY -= 10;
        }

        return new Vector2( m_FingerDownEvent.Finger.Position.x + offsetX, m_FingerDownEvent.Finger.Position.y + offsetY );
    }
}
