// Stand-in for NGUI: UITweener and TweenAlpha/TweenPosition/TweenScale/TweenRotation, run in Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// Only two easing methods exist here; NGUI also has EaseOut, EaseInOut, BounceIn and
    /// BounceOut.
    /// </summary>
    public enum Method
    {
        Linear,
        EaseIn,
    }

    /// <summary>
    /// NGUI also has PingPong, which this stub lacks.
    /// </summary>
    public enum Style
    {
        Once,
        Loop,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve;   // held only: the stand-in eases by method
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    private bool m_started = false;
    private float m_startTime = 0f;
    private float m_factor = 0f;

    protected void Update()
    {
        float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

        if (!m_started)
        {
            // NGUI sets the delta to zero on this first frame, so its factor starts at 0. Here,
            // with a delay of 0, the first frame already adds delta / duration.
            m_started = true;
            m_startTime = now + delay;
        }
        if (now < m_startTime) return;

        m_factor += (duration > 0f ? 1f / duration : 1000f) * delta;
        if (style == Style.Loop && m_factor > 1f)
        {
            m_factor -= MathF.Floor(m_factor);
        }

        if (style == Style.Once && (duration == 0f || m_factor > 1f))
        {
            Finish();
        }
        else
        {
            Sample(m_factor, false);
        }
    }

    /// <summary>Sets the end value, disables the tween (before the callbacks, so they may start it
    /// again), then calls onFinished and the eventReceiver.</summary>
    private void Finish()
    {
        m_factor = Math.Clamp(m_factor, 0f, 1f);
        Sample(m_factor, true);
        enabled = false;

        if (onFinished.Count > 0)
        {
            // Callbacks added while they run go to a fresh list; the kept ones are added back.
            List<EventDelegate> ran = onFinished;
            onFinished = new List<EventDelegate>();
            EventDelegate.Execute(ran);
            foreach (EventDelegate ed in ran)
            {
                if (ed != null && !ed.oneShot) AddOnFinished(ed);
            }
        }

        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
        {
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Math.Clamp(factor, 0f, 1f);
        if (method == Method.EaseIn)
        {
            val = 1f - MathF.Sin(0.5f * MathF.PI * (1f - val));
        }
        OnUpdate(val, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void AddOnFinished(EventDelegate del)
    {
        if (del != null && !onFinished.Contains(del)) onFinished.Add(del);
    }

    /// <summary>Plays forward (the code never plays a tween backward).</summary>
    public void Play(bool forward)
    {
        // The forward argument is ignored. In NGUI, false makes the tween run from its end value
        // back to its start.
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        m_started = false;
        m_factor = 0f;
        Sample(m_factor, false);
    }

    /// <summary>Gets or adds the tween on go and restarts it as a one-time tween.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        UITweener comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.m_started = false;
        comp.m_factor = 0f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return (T)comp;
    }

    /// <summary>A zero duration sets the end value at once, as NGUI's Begin does.</summary>
    protected void SampleIfInstant()
    {
        if (duration <= 0f)
        {
            Sample(1f, true);
            enabled = false;
        }
    }

    protected static Vector3 Lerp(Vector3 from, Vector3 to, float factor)
    {
        return from * (1f - factor) + to * factor;
    }
}

/// <summary>Fades the UIRect (widget or panel) on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private float m_alpha = 1f;   // used when the object has no UIRect

    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : m_alpha;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) rect.alpha = value;
            else m_alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.SampleIfInstant();
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        comp.SampleIfInstant();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = Lerp(from, to, factor);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        comp.SampleIfInstant();
        return comp;
    }
}

/// <summary>Turns the object between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localEulerAngles = Lerp(from, to, factor);
    }
}
