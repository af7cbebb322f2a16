/*
 * Fades a label out after a delay: Init sets an unscaled end time, and when Update reaches it the
 * component disables itself, so the one-second fade to zero alpha starts only once.
 */
using UnityEngine;

public class DroneLabelDisappear : MonoBehaviour {
	private float m_endTime;

	public void Init(float disappearTime){
		m_endTime = Time.realtimeSinceStartup + disappearTime;
	}

	public void Update(){
		if (Time.realtimeSinceStartup >= m_endTime) {
			enabled = false;
			DisAppearLabel();
		}
	}

	public void DisAppearLabel(){
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 1f, 0);
		ta.ignoreTimeScale = true;
	}
}
