/*
 * Turns a horizontal swipe into one NextAniform or PreviousAniform message, sent up the hierarchy,
 * per press.
 */
using UnityEngine;

public class SlideEvent : MonoBehaviour {
	
	bool m_pressed = false;

	public float slidMinValue = 10f;

	public void OnDrag(Vector2 vector)
	{
		if(!m_pressed){
			return;
		}
		var x = vector.x;
		// Each drag delta is checked on its own. With the default 10, a delta of 12 sends
		// NextAniform and -12 sends PreviousAniform, and clearing m_pressed blocks further
		// messages until the next press.
		if(Mathf.Abs(x)> slidMinValue)
		{
			if(x>0)
			{
				SendMessageUpwards("NextAniform");
			}
			else
			{
				SendMessageUpwards("PreviousAniform");
			}
			m_pressed = false;
		}
	}

	public void OnPress(bool pressed)
	{
		m_pressed = pressed;
	}
}
