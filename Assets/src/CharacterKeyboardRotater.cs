/*
 * Rotates the preview character while a rotate key is held, with a cooldown measured in game time.
 */
using UnityEngine;

public class CharacterKeyboardRotater : MonoBehaviour {
    //@unity.serialized
    public float anglePerKeyDown = 0.08f;
    //@unity.serialized
    public float coolDownTime = 0.01f;

    private float m_nextFireTime = 0.0f;

    private void OnEnable()
    {
        // Resetting to zero lets the first held key after re-enabling fire at once, since
        // Time.time is never below zero.
        m_nextFireTime = 0.0f;
    }

    private void Update()
    {
        if (ControllerMgr.GetButton("CameraRotateClockwise"))
        {
            // Clockwise uses the negative angle, and if both keys are held only clockwise is
            // applied.
            UpdateWithController(-anglePerKeyDown);
        }
        else if (ControllerMgr.GetButton("CameraRotateAnticlockwise"))
        {
            UpdateWithController(anglePerKeyDown);
        }
    }

    private void UpdateWithController(float angle)
    {
        // With the default 0.01 s cooldown a step fires at most once per 0.01 s, so at high frame
        // rates some frames apply no rotation.
        if (m_nextFireTime <= Time.time)
        {
            m_nextFireTime = Time.time + coolDownTime;
            RotateCharacter(angle);
        }
    }

    private void RotateCharacter(float angle)
    {
        if (!PreviewStage.Instance.IsVisible)
            return;
        PreviewStage.Instance.Rotate(angle);
    }

}
