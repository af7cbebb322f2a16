/*
 * Renders one mission row and keeps it current. Init stores the mission and sets the progress bar,
 * complete label and reward button from its state. While enabled, every mission status change
 * re-runs Init on the stored mission.
 */
using UnityEngine;

public class MissionItem : MonoBehaviour {
	public UIMissionInfo missionInfo;
    public UILabel completeRatio;
	
	public GameObject acquireButton;
	public GameObject completeLabel;
	public GameObject progress;

	private Mission m_mission;

    #region methods
    public void Init(Mission mission)
	{
		NGUITools.SetActive(progress, true);
		NGUITools.SetActive(acquireButton, false);
		NGUITools.SetActive(completeLabel, false);
		
		m_mission = mission;		
        int maxStage = mission.GetMaxStage();
        // Stages count from zero, so current stage 2 of 5 shows "3/5", and a finished mission
        // shows "5/5".
        completeRatio.text = m_mission.IsOver() ? maxStage + "/" + maxStage : mission.GetCurStage() + 1 + "/" + maxStage;
		missionInfo.SetUI(mission);
		
		bool over = mission.IsOver();
		bool ok = mission.HasAchievedCurGoal();
		
		if(over || ok)
		{
			NGUITools.SetActive(completeLabel, true);
			NGUITools.SetActive(progress, false);
		}
		
		// The reward button appears only for an achieved goal whose mission is not yet over.
		if(ok && !over)
		{
			NGUITools.SetActive(acquireButton, true);
		}
	}
	
	public void OnEnable()
	{
		Mission.onMissionStatusChanged += OnStateChanged;
	}
	
	public void OnDisable()
	{
		Mission.onMissionStatusChanged -= OnStateChanged;
	}
	
	public void OnStateChanged()
	{
		if(m_mission != null)
		{
			Init(m_mission);
		}
	}
	
	/// <summary>
	/// Needs Init to have stored a mission first.
	/// </summary>
	public void AcquireCrystal()
	{
		m_mission.AskReward();
	}
    #endregion
}
