/*
 * Simulates repeated taps at the screen centre. Work records why it runs and starts a
 * self-rescheduling Invoke loop on the scene instance; Stop cancels it. Both raise static begin
 * and end events. The static members depend on Awake having set s_instance.
 */
using UnityEngine;
using System;
using CYRERIO;

public class TouchMachine : MonoBehaviour
{
    static TouchMachine s_instance;

    public static event System.Action onWorkBegin;
    public static event System.Action onWorkEnd;

    public float m_touchInterval;

    public bool isWorking;

    public enum TriggerType
    {
        Invalid,
        Special,
        Goods,
        GMTool
    }

    static TriggerType m_triggerType = TriggerType.Invalid;

    void TriggerTouch()
    {
        // Integer division places the tap at the centre, rounded down on odd screen sizes.
        TouchNotifier.s_figerPos = new Vector2(Screen.width / 2, Screen.height / 2);
        TouchNotifier.TriggerFingerTouched(false);
    }

    void StopConsecutiveTouch()
    {
        CancelInvoke("ConsecutiveTouch");
        isWorking = false;
    }

    void ConsecutiveTouch()
    {
        TriggerTouch();
        // Each tap schedules the next after m_touchInterval seconds, so the loop runs until
        // CancelInvoke in StopConsecutiveTouch.
        Invoke("ConsecutiveTouch", m_touchInterval);
    }

    void StartConsecutiveTouch(float touchInterval)
    {
        // Cancelling first keeps a second Work call from running two loops at once; the first tap
        // fires immediately, with no delay.
        StopConsecutiveTouch();
        m_touchInterval = touchInterval;
        ConsecutiveTouch();

        isWorking = true;
    }

    void Awake()
    {
        s_instance = this;
    }

    public static void Work(float touchInterval, TriggerType triggerType)
    {
        m_triggerType = triggerType;
        s_instance.StartConsecutiveTouch(touchInterval);

        if(onWorkBegin != null) onWorkBegin();
    }

    public static void Stop()
    {
        s_instance.StopConsecutiveTouch();

        if(onWorkEnd != null) onWorkEnd();

        // The trigger type is cleared only after onWorkEnd, so its handlers can still read why the
        // machine was working.
        m_triggerType = TriggerType.Invalid;
    }

    public static bool IsWorking {
        get { return s_instance.isWorking; }
    }

    public static TriggerType GetTriggerType()
    {
        return m_triggerType;
    }
}
