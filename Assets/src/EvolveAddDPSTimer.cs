/*
 * Counts down a buff's duration in real time and shows the rounded effect value and the remaining
 * whole seconds in a localized message.
 */
using UnityEngine;

public class EvolveAddDPSTimer : MonoBehaviour {
    public UILabel message;
    public string localizationKey = "Drone_Effect_special4";
    float targetTime;
	float m_effectValue;
	public void Init(int activeBeginTime,int activeEndTime,double effectVal){
		m_effectValue=(float)effectVal;
        // Only the length is used, counted from now; for example, begin 100 and end 160 give 60
        // seconds.
        targetTime = Time.realtimeSinceStartup+(activeEndTime-activeBeginTime);

    }
	public void Update(){
		if (Time.realtimeSinceStartup >= targetTime)return;
		int timer = (int)(targetTime - Time.realtimeSinceStartup);
		message.text = string.Format(Localization.Get(localizationKey), Mathf.RoundToInt(m_effectValue), timer);
	}
}
