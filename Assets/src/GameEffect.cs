/*
 * A timed modifier that adds its value to a shared BuffVars total while active and subtracts it
 * when finished. DoBegin applies the value, stamps begin and end times from
 * TimeUtil.CurrentTimestamp and raises onEffectBegin. Update, called by a manager, runs DoFinish
 * once the end time is reached, which reverses the value, zeroes both times and raises
 * onEffectEnd.
 */
using System;
using UnityEngine;

public class GameEffect {
    public enum EffectType {
        Invalid = 0,
        Evolve_AllDPSDamage = 1,
    }

    /// <summary>
    /// Set by GameEffectMgr.Add.
    /// </summary>
    public long id;

    /// <summary>
    /// Static, so one subscription hears every effect instance.
    /// </summary>
    public static Action<GameEffect> onEffectBegin;
    public static Action<GameEffect> onEffectEnd;

    private EffectType m_effectType;
    private double m_effectValue;

    /// <summary>
    /// 持续时间－秒
    /// </summary>
    private int m_effectTime;

    /// <summary>
    /// 开始时间
    /// </summary>
    private int m_beginTime;

    /// <summary>
    /// 结束时间
    /// </summary>
    private int m_endTime;

    public static bool isTapGolding = false;

    /// <summary>
    /// Only stores values; nothing is applied until DoBegin.
    /// </summary>
    public GameEffect(EffectType effectType, double effectValue, int effectTime) {
        m_effectType = effectType;
        m_effectValue = effectValue;
        m_effectTime = effectTime;
    }

    public EffectType GetEffectType() {
        return m_effectType;
    }

    public double EffectValue {
        get { return m_effectValue; }
    }

    public int EffectTime {
        get { return m_effectTime; }
    }

    public int BeginTime {
        get { return m_beginTime; }
    }

    public int EndTime {
        get { return m_endTime; }
    }

    public void DoBegin() {
        // The value is applied before the timer and notification, so begin listeners already see
        // the updated total.
        AddEffect();
        BeginUse();
    }

    public void DoFinish() {
        // Has no guard, and each call subtracts the value again, so callers check IsWorking first,
        // as Update and ResetForAniformPrestige do.
        RemoveEffect();
        EndUse();
    }

    private void BeginUse() {
        BeginTimer();
        NotifyOnEffectBegin();
    }

    private void EndUse() {
        EndTimer();
        NotifyOnEffectEnd();
    }

    private void BeginTimer() {
        m_beginTime = TimeUtil.CurrentTimestamp;
        // For example, begin 1000 and effectTime 30 give end 1030, finished on the first Update at
        // or after 1030. With effectTime 0 or less, IsWorking is false from the start.
        m_endTime = m_beginTime + m_effectTime;
    }

    private void EndTimer() {
        m_beginTime = 0;
        m_endTime = 0;
    }

    public void Update() {
        if(!IsWorking())
            return;

        int currentTime = TimeUtil.CurrentTimestamp;
        if (currentTime >= m_endTime) {
            DoFinish();
        }
    }

    public bool IsWorking() {
        // False before DoBegin and after DoFinish, when both times are 0.
        if (m_endTime > m_beginTime) {
            return true;
        }
        return false;
    }

    private void NotifyOnEffectBegin() {
        if(onEffectBegin != null)
            onEffectBegin(this);
    }

    private void NotifyOnEffectEnd() {
        if (onEffectEnd != null)
            onEffectEnd(this);
    }

    private void AddEffect() {
        EffectType effectType = m_effectType;
        double effectValue = m_effectValue;

        // Only Evolve_AllDPSDamage changes anything; Invalid falls through.
        switch (effectType) {
            case EffectType.Evolve_AllDPSDamage:
                BuffVars.Evolve_AllDPSDamage += effectValue;
                break;
        }
    }

    public void RemoveEffect() {
        EffectType effectType = m_effectType;
        double effectValue = m_effectValue;

        switch (effectType) {
            case EffectType.Evolve_AllDPSDamage:
                BuffVars.Evolve_AllDPSDamage -= effectValue;
                break;
        }
    }

    public void ResetForAniformPrestige() {
        // Ends the effect early only if it is still running.
        if (IsWorking()) {
            DoFinish();
        }
    }

}
