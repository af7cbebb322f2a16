/*
 * Turns rotageObj about its own up axis while the widget is pressed and dragged horizontally.
 */
using UnityEngine;
public class RotateCharacter:MonoBehaviour
{
	bool m_pressed = false;
	
	public float anglePerScreenWidth = 2f;

	public Transform rotageObj;

	public void OnPress(bool pressed)
	{
		m_pressed = pressed;
	}
	
	public void OnDrag(Vector2 vector)
	{
		if(!m_pressed || rotageObj ==null)
		{
			return;
		}
		var x = vector.x;
		const float MINVALUE = 1f;
		// Horizontal deltas under 1 pixel are ignored.
		if(Mathf.Abs(x)< MINVALUE)
		{
			return;
		}
		float dirRes = -1;
		var curSceenWidth = Screen.width;

		// The angle scales with the fraction of screen width dragged and is negated. A 100-pixel
		// drag right on a 1000-pixel screen with the default 2 gives -0.2, times 57.29578, which
		// is about -11.5 degrees.
		var rot = dirRes * anglePerScreenWidth * x / curSceenWidth;
		rotageObj.Rotate(Vector3.up, 57.29578f*rot);
	}
}
