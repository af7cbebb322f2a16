/*
 * Rotates the preview character from two controller commands by turning each accepted press into a
 * short iTween value tween whose update callback applies a fixed rotation step. OnEnable turns on
 * the touch controller's swipe-to-rotate mapping, and OnDisable turns it off and stops any running
 * tween.
 */
using UnityEngine;

public class CharacterTouchRotater : MonoBehaviour
{
    public float angleVel = 0.08f;

    public float rotateTime = 0.25f;

    public float coolDownTime = 0.01f;                 

    private float m_nextFireTime = 0.0f;

    private float m_velocity = 0.0f;

    private void OnEnable()
    {
        TouchScreenController.Instance.Enable(TouchScreenController.SwipeToButtonType.ForRotate);

        m_nextFireTime = 0.0f;
    }

    private void OnDisable()
    {
        TouchScreenController.Instance.Disable();

        // Stops any rotation tween still running so no further OnUpdate steps follow the disable.
        iTween.Stop(this.gameObject);
    }

    private void Update()
    {
        if (ControllerMgr.GetButton(ControllerCommand.CardRotateClockWise))
        {
            UpdateWithController(-angleVel, rotateTime);
        }
        else if (ControllerMgr.GetButton(ControllerCommand.CardRotateAntiClockWise))
        {
            UpdateWithController(angleVel, rotateTime);
        }
    }

    private void UpdateWithController(float velocity, float time)
    {
        if (m_nextFireTime <= Time.time)
        {
            m_nextFireTime = Time.time + coolDownTime;
            RotateCharacter(velocity, time);
        }
    }

    private void RotateCharacter(float velocity, float time)
    {
        if (!PreviewStage.Instance.IsVisible)
            return;

        m_velocity = velocity;
        // Each accepted press stops the previous tween and starts a new one, so holding the key
        // keeps rotation going; the tweened value is ignored and only its length matters, e.g.
        // rotateTime 0.25 gives about a quarter second of steps after the last press.
        iTween.Stop(this.gameObject);
        iTween.ValueTo
        (
            this.gameObject,
            iTween.Hash
            (
                "from",
                0,
                "to",
                time,
                "time",
                time,
                "easetype",
                iTween.EaseType.linear,
                "onupdate",
                "OnUpdate"
            )
        );
    }

    void OnUpdate(float val)
    {
        if (!PreviewStage.Instance.IsVisible)
            return;
        // Applies the stored step once per tween update, so the total turn depends on how many
        // updates the tween gets.
        PreviewStage.Instance.Rotate(m_velocity);
    }
}
