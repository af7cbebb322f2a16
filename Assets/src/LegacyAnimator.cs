/*
 * Wraps Unity's legacy Animation component to play clips, track when the current clip counts as
 * finished, and pause or resume it. Clips are registered with AddAnimationClip, either whole or as
 * a part variant whose name gets a suffix and which blends only over that part's transforms on
 * layer 1. PlayAnimation must then be asked for the same part to reach the suffixed state.
 * Completion is a clock deadline in m_nextStepTime, set by PlayAnimation and shifted by delay,
 * pause and resume, rather than read from the animation state. Init must supply the Animation
 * component before clips are added or played.
 */
using UnityEngine;

[System.Serializable]
public class AnimationPartCfg {
    public AnimationPartType part;
    public Transform[] partTransforms;
    /// <summary>
    /// For a part value X this gives "_X", which is appended to clip names to form the per-part
    /// state name.
    /// </summary>
    public string suffix { get { return "_" + part; } }
}
/// <summary>
/// Copy of an AnimationState's speed, weight and time, so a state can be disabled and later
/// restored; valid tells whether it holds data.
/// </summary>
public class AnimationStateSnapshot {
    public bool valid;
    public string clipName;
    public float speed;
    public float weight;
    public float time;

    public void CopyFrom(AnimationState animState) {
        if (animState == null) {
            valid = false;
            return;
        }
        clipName = animState.clip.name;
        speed = animState.speed;
        weight = animState.weight;
        time = animState.time;
        valid = true;
    }

    /// <summary>
    /// Restores only timing values; the caller first re-creates the state from clipName.
    /// </summary>
    public void ApplyTo(AnimationState animState) {
        if (animState == null || !valid)
            return;
        animState.speed = speed;
        animState.weight = weight;
        animState.time = time;
    }

    public void Reset() {
        speed = 0;
        weight = 0;
        time = 0;
        valid = false;
    }
}

public class LegacyAnimator {
    public const float DEFAULT_CROSSFADE_TIME = 0.1f;

    Animation m_animation;
    AnimationState m_curAnimState;
    AnimationState m_prevAnimState;
    float m_nextStepTime = 0;

    AnimationStateSnapshot m_prevAnimStateSnapshot = new AnimationStateSnapshot();
    AnimationStateSnapshot m_curAnimStateSnapshot = new AnimationStateSnapshot();
    float m_currentAnimationOriginalSpeed;
    float m_recordedNextStepDuration;

    AnimationPartCfg[] m_parts;

    public void Init(Animation animation, AnimationPartCfg[] parts) {
        this.m_animation = animation;
        this.m_parts = parts;
    }
    /// <summary>
    /// Destroys the Animation component itself as well as stopping it, and drops all state, so Init
    /// is needed before reuse.
    /// </summary>
    public void Clear() {
        if (m_animation != null) {
            m_animation.Stop();
            Object.Destroy(m_animation);
            m_animation = null;
        }
        m_curAnimState = null;
        m_prevAnimState = null;
        m_nextStepTime = 0;
        m_currentAnimationOriginalSpeed = 0;
        m_curAnimStateSnapshot.Reset();
        m_prevAnimStateSnapshot.Reset();
        m_recordedNextStepDuration = 0;
        m_parts = null;
    }
    public AnimationState CurrentAnimationState { get { return m_curAnimState; } }
    public Animation animation { get { return m_animation; } }
    public float CurrentAnimationPlayedRatio {
        get {
            // Ratio of played time to length, e.g. time 0.5 of a 2 s clip gives 0.25; with no
            // state or a zero-length clip it reports 1, meaning finished.
            if (m_curAnimState == null || m_curAnimState.length == 0)
                return 1;
            return m_curAnimState.time / m_curAnimState.length;
        }
    }
    /// <summary>
    /// True once the deadline has passed; stays false while paused because the deadline is then
    /// float.MaxValue.
    /// </summary>
    public bool IsCompleted { get { return m_nextStepTime <= Time.time; } }

    public void SetCompleteTime(float duration)
    {
        m_nextStepTime = Time.time + duration;
    }

    public float AnimationRemainingTime {
        get {
            float curTime = Time.time;
            return m_nextStepTime > curTime ? m_nextStepTime - curTime : 0;
        }
    }
    public AnimationState PlayAnimation(AnimationClip clip, bool crossFadeFromPrevious = false, bool crossFadeToNext = false, AnimationPartType partType = AnimationPartType.None)
    {
        // Each flag maps to either the default 0.1 s fade or no fade.
        float fadeTime = crossFadeFromPrevious ? DEFAULT_CROSSFADE_TIME : 0.0f;
        float nextFadeTime = crossFadeToNext ? DEFAULT_CROSSFADE_TIME : 0.0f;
        return PlayAnimation(clip, fadeTime, nextFadeTime, partType);
    }
    public AnimationState PlayAnimation(AnimationClip clip, float fadeTime, float nextFadeTime, AnimationPartType partType = AnimationPartType.None) {
        if (clip == null) {
            SetCompleteTime(0);
            return null;
        }

        // Looks up the unsuffixed state for its length and speed, so the base clip must be
        // registered even when playing a part variant; a missing clip or state makes the animator
        // complete at once and return null.
        AnimationState state = m_animation[clip.name];
        if (state == null) {
            SetCompleteTime(0);
            return null;
        }

        // Real-time duration; e.g. a 2 s clip at speed 2 takes 1 s.
        float animationTime = state.length / state.speed;

        // limit fade time to the animation length
        if (fadeTime > animationTime)
            fadeTime = animationTime;
        if (nextFadeTime > animationTime)
            nextFadeTime = animationTime;

        string name = clip.name;
        AnimationPartCfg cfg = GetPart(partType);
        if (cfg != null) {
            name += cfg.suffix;
        }

        AnimationState s;
        if (fadeTime > 0) {
            // keep the cross fading speed
            float speed = state.speed;
            // The base state is set to loop, and the speed read from it is reapplied to the state
            // returned by CrossFadeQueued.
            state.wrapMode = WrapMode.Loop;
            s = m_animation.CrossFadeQueued(name, fadeTime, QueueMode.PlayNow);
            s.speed = speed;
        } else {
            m_animation.Play(name);
            s = m_animation[name];
        }

        // Part animations leave the deadline untouched, so an overlay does not change when the
        // main animation completes.
        if (partType == AnimationPartType.None) {
            // play time
            float playTime = animationTime - nextFadeTime;
            SetCompleteTime(playTime);
        }

        // The previous state is kept so PauseCurrentAnimation can also freeze a state that is
        // still fading out.
        m_prevAnimState = m_curAnimState;
        m_curAnimState = s;

        return s;
    }
    public void Stop() {
        if(m_animation != null)
            m_animation.Stop();
    }
    public void Stop(string clipName) {
        if (m_animation != null)
            m_animation.Stop(clipName);
    }
    public void DelayCurrentAnimation(float delayTime) {
        if (m_curAnimState != null) {
            // Extends the deadline and freezes the clip at speed 0; ResumeDelayedCurrentAnimation
            // restores the saved speed but leaves the extended deadline in place.
            m_nextStepTime += delayTime;
            m_currentAnimationOriginalSpeed = m_curAnimState.speed;
            m_curAnimState.speed = 0;
        }
    }
    public void ResumeDelayedCurrentAnimation() {
        if (m_curAnimState != null) {
            m_curAnimState.speed = m_currentAnimationOriginalSpeed;
        }
    }
    public void PauseCurrentAnimation() {
        // we are under 'paused', return directly
        if (m_curAnimState == null || m_nextStepTime == float.MaxValue)
            return;

        // The previous state is saved only while it is still enabled, e.g. during a cross-fade.
        if(m_prevAnimState != null && m_prevAnimState.enabled) {
            m_prevAnimStateSnapshot.CopyFrom(m_prevAnimState);
            m_prevAnimState.enabled = false;
        }

        m_curAnimStateSnapshot.CopyFrom(m_curAnimState);
        m_curAnimState.enabled = false;

        // Saves the remaining time, e.g. a deadline of 10.5 at time 10 saves 0.5; float.MaxValue
        // then serves as the paused marker and keeps IsCompleted false.
        m_recordedNextStepDuration = m_nextStepTime - Time.time;
        m_nextStepTime = float.MaxValue;
    }
    public void ResumeCurrentAnimation() {
        // we are under normal, return directly
        if (m_curAnimState == null || m_nextStepTime != float.MaxValue)
            return;

        if (m_prevAnimStateSnapshot.valid) {
            string clipName = m_prevAnimStateSnapshot.clipName;
            // Replays the previous clip by name and restores its timing; the current clip is then
            // queued on top with CrossFadeQueued's default fade and queue mode.
            m_animation.Play(clipName);
            m_prevAnimState = m_animation[clipName];
            m_prevAnimStateSnapshot.ApplyTo(m_prevAnimState);
        }

        if (m_curAnimStateSnapshot.valid) {
            m_curAnimState = m_animation.CrossFadeQueued(m_curAnimState.clip.name);
            m_curAnimStateSnapshot.ApplyTo(m_curAnimState);
        }

        // Restores the deadline relative to now, so time spent paused does not count; e.g. 0.5
        // saved means the step finishes 0.5 s after resuming.
        m_nextStepTime = Time.time + m_recordedNextStepDuration;

        m_recordedNextStepDuration = 0;
        m_prevAnimStateSnapshot.Reset();
        m_curAnimStateSnapshot.Reset();
    }
    /// <summary>
    /// Sets the unsuffixed state's speed so the clip plays in expectedTime seconds, e.g. a 2 s clip
    /// in 0.5 s gives speed 4; non-positive times become 0.001 so the division never uses zero, and
    /// a null clip returns 0.
    /// </summary>
    public float ModifySpeed(AnimationClip clip, float expectedTime) {
        if (clip == null)
            return 0;

        if (expectedTime <= 0) {
            expectedTime = 0.001f;
        }

        float destSpeed = clip.length / expectedTime;
        float curSpeed = m_animation[clip.name].speed;
        if (destSpeed == curSpeed)
            return destSpeed;

        m_animation[clip.name].speed = destSpeed;
        return destSpeed;
    }

    /// <summary>
    /// Puts only the unsuffixed state back to speed 1.
    /// </summary>
    public void ResetSpeed(AnimationClip clip) {
        if (clip == null)
            return;

        float destSpeed = 1.0f;
        float curSpeed = m_animation[clip.name].speed;
        if (destSpeed == curSpeed)
            return;

        m_animation[clip.name].speed = destSpeed;
    }

    public void AddAnimationClip(AnimationClip clip)
    {
        if (clip == null)
        {
            //NOTE:I just fill the gap here, because someone might call without a target.
            return;
        }
        AddAnimationClip(clip, AnimationPartType.None);
    }


    public void AddAnimationClip(AnimationClip clip, bool loop) {
        if (clip == null) {
            //NOTE:I just fill the gap here, because someone might call without a target.
            return;
        }
        // Sets the wrap mode on the clip asset itself before registering it as the whole-body
        // state.
        clip.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
        AddAnimationClip(clip);
    }

    public void AddAnimationClip(AnimationClip clip, AnimationPartType part) {
        if (clip == null) {
            //NOTE:I just fill the gap here, because someone might call without a target.
            return;
        }

        string name = clip.name;
        Transform[] mixTransforms = null;
        AnimationPartCfg cfg = GetPart(part);
        if (cfg != null) {
            name += cfg.suffix;
            mixTransforms = cfg.partTransforms;
        }

        // Parts are registered under the suffixed name, so one clip can exist as both a whole-body
        // state and a part state.
        m_animation.AddClip(clip, name);

        if (mixTransforms != null) {
            AnimationState animState = m_animation[name];
            // Layer 1 puts part states above the default layer 0, and the mixing transforms limit
            // them to the part's bones.
            animState.layer = 1;
            foreach (Transform t in mixTransforms) {
                animState.AddMixingTransform(t);
            }
        }
    }

    /// <summary>
    /// Linear search returning the first config for the part, or null for None, for no parts or for
    /// no match; callers then use the plain clip name.
    /// </summary>
    private AnimationPartCfg GetPart(AnimationPartType partType) {
        if (partType == AnimationPartType.None)
            return null;
        if (m_parts == null)
            return null;
        foreach(AnimationPartCfg cfg in m_parts) {
            if (cfg.part == partType)
                return cfg;
        }
        return null;
    }
}
