/*
 * Turns a target transform about its up axis as one finger drags sideways, ignoring touches over
 * NGUI widgets. OnDrag passes each event to HandleDrag. A Started phase records the finger,
 * Updated phases from that finger rotate the target, and any other phase ends the drag. While
 * enabled, the component installs its own global touch filter and restores the previous one on
 * disable.
 */
using UnityEngine;

public class CharacterTouchRotater2 : MonoBehaviour {
	public GameObject dragRange;	
	public float anglePerScreenWidth = 12;
    public Transform rotageObj;
		
	bool dragging;
	public bool Dragging {
		get {
			return dragging;
		}
		private set {
			if(dragging != value) {
				dragging = value;
			}
		}
	}	
	FingerGestures.Finger draggingFinger;
	void HandleDrag(DragGesture gesture) {
		
		if(!enabled)
			return;
		
		if( gesture.Phase == ContinuousGesturePhase.Started ) {
			Dragging = true;
			draggingFinger = gesture.Fingers[0];
		}
		else if( Dragging ) {
			
			if( gesture.Fingers[0] != draggingFinger )
				return;
			
			if( gesture.Phase == ContinuousGesturePhase.Updated) {
                var delta = gesture.DeltaMove;
				float deltaX = delta.x;
				// Moves under one pixel are skipped.
				if(Mathf.Abs( deltaX ) < 1)
					return;

				float screenWidth = Screen.width;
				
				// This value is in radians per screen width. With 12, a 64-pixel drag on a
				// 1280-wide screen gives -0.6, which Rad2Deg turns into about -34.4 degrees.
				float angle = - anglePerScreenWidth * deltaX / screenWidth;

                rotageObj.Rotate(Vector3.up, Mathf.Rad2Deg * angle);
			}
			else {
				Dragging = false;				
			}
		}
		
    }
	
	private void OnDrag( DragGesture gesture )
	{
        HandleDrag(gesture);   		
	}
	
		
	static FingerGestures.GlobalTouchFilterDelegate m_oldGlobalTouchFilter;
	void OnEnable() {
		
		m_oldGlobalTouchFilter = FingerGestures.GlobalTouchFilter;
		FingerGestures.GlobalTouchFilter = FingerGesturesGlobalFilter;
		
	}
	void OnDisable() {
		FingerGestures.GlobalTouchFilter = m_oldGlobalTouchFilter;
		
		if(Dragging) {
			Dragging = false;
		}
	}
	/// <summary>
	/// Returning false drops a touch over NGUI, the case left to the interface.
	/// </summary>
	bool FingerGesturesGlobalFilter( int fingerIndex, Vector3 position ) {
		
		bool hitUI = UICamera.Raycast( position );
		if(hitUI) {
			return false;
		}
		
		return true;
	}
	
}
