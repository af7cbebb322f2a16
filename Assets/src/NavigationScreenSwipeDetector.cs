using UnityEngine;

public class NavigationScreenSwipeDetector : MonoBehaviour {

    public GameObject obj;

    private static FingerGestures.GlobalTouchFilterDelegate m_oldGlobalTouchFilter;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    //@unity.method OnEnable
    void OnEnable()
    {
        // The filter is static, so only one detector can save and restore the previous one at a
        // time.
        m_oldGlobalTouchFilter = FingerGestures.GlobalTouchFilter;
        FingerGestures.GlobalTouchFilter =
            new FingerGestures.GlobalTouchFilterDelegate(FingerGesturesGlobalFilter);
    }

    //@unity.method OnDisable
    void OnDisable()
    {
        FingerGestures.GlobalTouchFilter = m_oldGlobalTouchFilter;
    }

    private bool FingerGesturesGlobalFilter(int fingerIndex, Vector3 position)
    {
        // Lets every touch through while this detector is enabled.
        return true;
    }


    private void OnSwipe(SwipeGesture gesture)
    {
        // Reacts only when the swipe both starts and ends on obj.
        if (gesture.StartSelection == obj &&
            gesture.Selection == obj)
        {
            CLog.Log("swipe on right obj");
            UIObjects.UIScreen toolBarScreen = TUIScreenMgr.Instance.CurrentNavigationBarScreen;
            NavigationBar bar = TUIScreenMgr.Instance.GetNavigationBarComponent(toolBarScreen);

            if (bar == null)
                return;

            // A left swipe goes to the next tab and a right swipe to the previous one, so the
            // screens slide with the finger.
            if (gesture.Direction == FingerGestures.SwipeDirection.Left)
            {
                bar.OnNext();
            }
            else if (gesture.Direction == FingerGestures.SwipeDirection.Right)
            {
                bar.OnPrev();
            }
        }

        CLog.Log("swipe is work! start selection is: " + gesture.StartSelection + " cur selection is: " + gesture.Selection );
    }
}
