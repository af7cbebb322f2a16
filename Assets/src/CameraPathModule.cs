/*
 * Shakes the fight stage camera in response to fight events: a critical tap plays the normal
 * shake, and a special burst hit or a fast kill plays the special shake. The handlers are
 * subscribed to FightMgr's static events only while the component is enabled. Before each shake
 * the named iTween events are stopped and the camera is reset, so the new shake starts from the
 * rest pose instead of stacking on the old one.
 */
using UnityEngine;

public class CameraPathModule : MonoBehaviour
{
	public const string EVENT_CAMERA_SHAKE_POSITION = "CameraShakePosition";
    public const string EVENT_SPECIAL_CAMERA_SHAKE_POSITION = "SpecialCameraShakePosition";

    public const string NAME_CAMERA_BREATH = "CameraBreath";

    public GameObject stageCamera;

    private int m_cameraPathCount = 0;

    private CameraPathAnimator m_currentPathAnimator = null;
	
	void OnEnable()
	{
        FightMgr.OnEnemyTapDamaged += this.HandleOnEnemyTapDamaged;
		FightMgr.OnFightStart += HandleOnFightStart;
		FightMgr.OnSpecialBurstHit += HandleOnBurstHit;
		FightMgr.OnFastKilled += HandleOnBurstHit;
	}
	
	void OnDisable()
	{
        FightMgr.OnEnemyTapDamaged -= this.HandleOnEnemyTapDamaged;
		FightMgr.OnFightStart -= HandleOnFightStart;
		FightMgr.OnSpecialBurstHit -= HandleOnBurstHit;
		FightMgr.OnFastKilled -= HandleOnBurstHit;;
	}
	
	void HandleOnEnemyTapDamaged (double damage, bool isCritical,bool isSpecial)
	{
        // Skipped while a special sequence plays; the iTween check stops events only when a tween
        // component exists.
        if (isCritical && !FightMgr.Instance.IsPlaySpecial)
        {
            if (stageCamera.GetComponent<iTween>() != null)
            {
                iTweenEvent.GetEvent(stageCamera, EVENT_CAMERA_SHAKE_POSITION).Stop();
                iTweenEvent.GetEvent(stageCamera, EVENT_SPECIAL_CAMERA_SHAKE_POSITION).Stop();
            }

            FightMgr.Instance.fightStage.ResetCamera();

            iTweenEvent.GetEvent(stageCamera, EVENT_CAMERA_SHAKE_POSITION).Play();
        }
    }

	void HandleOnFightStart ()
	{
        stageCamera = FightMgr.Instance.fightStage.stageCamera;
	}
	
	/// <summary>
	/// Handles both burst hits and fast kills, and stops both shakes without checking for a tween
	/// first.
	/// </summary>
	void HandleOnBurstHit ()
	{
		iTweenEvent.GetEvent(stageCamera, EVENT_CAMERA_SHAKE_POSITION).Stop();
		iTweenEvent.GetEvent(stageCamera, EVENT_SPECIAL_CAMERA_SHAKE_POSITION).Stop();

		FightMgr.Instance.fightStage.ResetCamera();
		
		iTweenEvent.GetEvent(stageCamera, EVENT_SPECIAL_CAMERA_SHAKE_POSITION).Play();
	}
}

public class MotionBlurEffect
{
}
