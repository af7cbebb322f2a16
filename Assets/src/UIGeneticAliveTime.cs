using UnityEngine;

/// <summary>
/// 宠物复活倒计时
/// </summary>
public class UIGeneticAliveTime : MonoBehaviour {
	public UILabel timeLabel;

	private float targetTime;
	
    /// <summary>
    /// Stores the target time and then refreshes right away, without waiting for the next frame.
    /// </summary>
    public void SartTiming(float aliveTargetTime)
    {
		targetTime = aliveTargetTime;
        Update();
    }

	// Update is called once per frame
    public void Update()
    {
    }
}
