/*
 * Counts down on a label: Init sets an end time in unscaled real seconds from the span between the
 * two times, and each Update writes the whole seconds left into the localized format until that
 * moment passes.
 */
using UnityEngine;

public class DoneSpecialTimer : MonoBehaviour {
	
	public UILabel message;
	public string localizationKey = "Drone_Effect_special4";
	
	private float targetTime;
	
	public void Init(int activeBeginTime, int activeEndTime, string descKey) {
		localizationKey = descKey;
		targetTime = Time.realtimeSinceStartup + (activeEndTime - activeBeginTime);
	}
	
	public void Update() {
		if (Time.realtimeSinceStartup >= targetTime) return;
		
		int seconds = (int)(targetTime - Time.realtimeSinceStartup);
		
		message.text = string.Format(Localization.Get(localizationKey), seconds);
	}
}
