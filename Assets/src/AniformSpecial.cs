/*
 * Runs one special skill through a timed cycle of idle, active and cooldown, adding its effect to
 * shared BuffVars totals while active. Unlock moves it to Idle, Active applies the effect and
 * stamps absolute begin and end times, and Update, polled from outside, compares those stamps with
 * the clock to end the active phase and later the cooldown. Static events broadcast each
 * transition with the special id, so one subscriber hears every instance. SetData restores saved
 * flags and times, Init rebuilds the state from them, and ToData captures the state for saving.
 */
using System;

public class AniformSpecial
{
    public AniformSpecial(AniformSpecialPrototype prototype)
    {
        m_prototype = prototype;
    }

    #region Event

    /// <summary>
    /// These events are static, so subscribers hear every special and tell them apart by the id
    /// argument; the two doubles on the begin events are the begin and end timestamps in
    /// milliseconds.
    /// </summary>
    public static event Action<int> onSpecialUnlock;
    public static event Action onSpecialMgrInit;
    public static event Action<int> onSpecialIdle;
    public static event Action<int, double, double> onSpecialActiveBegin;
    public static event Action<int> onSpecialActiveEnd;
    public static event Action<int, double, double> onSpecialCooldownBegin;
    public static event Action<int> onSpecialCooldownEnd;
    public static event Action onBurstDamageBegin;
    public static event Action onBurstDamageEnd;

    public static event Action onTapGoldBegin;
    public static event Action onTapGoldEnd;
    public static event Action onAllSpecialsReset;

    #endregion

    #region Event Notify

    private static void NotifySpecialUnlock(int specialId)
    {
        if( onSpecialUnlock != null ){ onSpecialUnlock(specialId); }
    }

    /// <summary>
    /// The module raises this before the manager's Init, so listeners hear it ahead of the idle and
    /// cooldown events that Init produces.
    /// </summary>
    public static void NotifySpecialMgrInit()
    {
        if( onSpecialMgrInit != null ){ onSpecialMgrInit(); }
    }

    public static void NotifyAllSpecialsReset()
    {
        if( onAllSpecialsReset != null ){ onAllSpecialsReset(); }
    }

    #endregion

    #region Prototype

    private AniformSpecialPrototype m_prototype;
    public AniformSpecialPrototype Prototype { get{ return m_prototype; } }

    public int SpecialId { get{ return m_prototype.specialId; } }
    public string LocalizedName { get{ return m_prototype.localizedName; } }
    public string LocalizedDesc { get{ return m_prototype.localizedDesc; } }
    public string Icon { get{ return m_prototype.icon; } }
    public int UnlockLevel { get{ return m_prototype.unlockLevel; } }
    public double UnlockCost { get{ return m_prototype.unlockCost; } }
    public EffectType GetEffectType(){ return m_prototype.effectType; }

    #endregion

    #region Buff

    /// <summary>
    /// Skill-tree modifiers, each passed through BuffVars.Clamp before storing; they scale active
    /// time, cooldown and effect value in the properties below.
    /// </summary>
    private double m_buff_skillTree_ReduceSpCD;
    private double m_buff_skillTree_AddSpTime;
    private double m_buff_skillTree_AddSpPower;

    public double Buff_SkillTree_ReduceSpCD
    {
        get{ return m_buff_skillTree_ReduceSpCD; }
        set
        { 
            m_buff_skillTree_ReduceSpCD = BuffVars.Clamp(value);
        }
    }
    
    public double Buff_SkillTree_AddSpTime
    {
        get{ return m_buff_skillTree_AddSpTime; }
        set
        { 
            m_buff_skillTree_AddSpTime = BuffVars.Clamp(value);
        }
    }

    public double Buff_SkillTree_AddSpPower
    {
        get{ return m_buff_skillTree_AddSpPower; }
        set
        { 
            m_buff_skillTree_AddSpPower = BuffVars.Clamp(value);
        }
    }

    #endregion

    #region State

    /// <summary>
    /// The int value of this enum is what gets saved (Init 0, Idle 1, Active 2, Cooldown 3), so
    /// reordering members changes the meaning of existing saves.
    /// </summary>
    public enum State
    {
        Init,
        Idle,
        Active,
        Cooldown,
    }

    public enum EffectType
    {
        Invalid,
        BurstDamage,
        ConstantDamage,
        CriticalChanceBoost,
        AllGMDPSDamage,
        TapDamageIncrease,
        TapGold,
    }

    /// <summary>
    /// Snapshot used for saving; stateFlag is the int form of State, and the times are stamps from
    /// TimeUtil.CurrentMilliseconds.
    /// </summary>
    public class Data
    {
        public bool isUnlocked;
        public int stateFlag;
        public double activeBeginTime;
        public double activeEndTime;
        public double cooldownBeginTime;
        public double cooldownEndTime;
    }    

    /// <summary>
    /// Stays Init until Unlock or InitState moves it on; the two left-time fields are refreshed
    /// only by Update.
    /// </summary>
    private State m_state;
    private double m_activeLeftTime;
    private double m_cooldownLeftTime;

    /// <summary>
    /// Filled by SetData; InitState reads m_stateFlag, and only ToData rewrites it from m_state.
    /// </summary>
    private bool m_isUnlocked;
    private int m_stateFlag;
    private double m_activeBeginTime;
    private double m_activeEndTime;
    private double m_cooldownBeginTime;
    private double m_cooldownEndTime;

    public double ActiveDuration
    {
        get
        {
            // Example: activeTime 30 with a converted percent of 0.2 gives 36 before rounding; the
            // result is added to millisecond stamps in DoActiveBegin.
            double percent = Formular.DoublePercentToDouble(Buff_SkillTree_AddSpTime);
            double duration = m_prototype.activeTime * (1.0 + percent);
            duration = Formular.RoundSecondsToMilliSeconds(duration);
            return duration;
        }
    }

    public double CooldownDuration
    {
        get
        {
            double percent = Formular.DoublePercentToDouble(Buff_SkillTree_ReduceSpCD);
            // Here the buff shortens the cooldown; a converted percent of 1 or more gives zero or
            // less, which is forced to 0 and logged, so the cooldown ends on the next Update.
            double duration = m_prototype.cooldownTime * (1.0 - percent);
            duration = Formular.RoundSecondsToMilliSeconds(duration);
            if( duration <= 0 )
            {
                duration = 0;
                string error = string.Format("AniformSpeical.CooldownDuration illegal! specialId={0}, prototype.cooldownTime={1}, buff={2}, duration={3}",
                    SpecialId, m_prototype.cooldownTime, percent, duration);
                CLog.LogError(error);
            }
            return duration;
        }
    }

    public double ActiveBeginTime{ get { return m_activeBeginTime; } }
    public double ActiveEndTime { get { return m_activeEndTime; } }
    public double CooldownBeginTime { get { return m_cooldownBeginTime; } }
    public double CooldownEndTime { get { return m_cooldownEndTime; } }
    public double ActiveLeftTime{ get { return m_activeLeftTime; } }
    public double CooldownLeftTime{ get { return m_cooldownLeftTime; } }

    public double EffectValue
    {
        get
        {
            double percent = Formular.DoublePercentToDouble(Buff_SkillTree_AddSpPower);
            double value = m_prototype.effectValue * (1.0 + percent);
            // Math.Round rounds midpoints to even, so 2.5 gives 2 and 3.5 gives 4; for example
            // effectValue 100 with 0.25 gives 125.
            value = Math.Round(value);
            return value;
        }
    }

    public bool IsUnlocked()
    {
        return m_isUnlocked;
    }

    public void Unlock()
    {
        // Repeat calls do nothing; the first raises the unlock event and then the idle event
        // through Idle.
        if( m_isUnlocked ){ return; }
        m_isUnlocked = true;

        NotifySpecialUnlock(SpecialId);

        Idle();
    }

    public State GetState()
    {
        return m_state;
    }

    public void Update()
    {
        // Only Active and Cooldown tick, and remaining time comes from absolute end stamps, so
        // time that passes between polls still counts. A single call that ends the active phase
        // starts the cooldown, whose end is checked on a later call.
        double nowMS = TimeUtil.CurrentMilliseconds;

        if(m_state == State.Active)
        {
            m_activeLeftTime = m_activeEndTime - nowMS;

            if( m_activeLeftTime <= 0 )
            {
                DoActiveEnd();
            }
        }
        else if(m_state == State.Cooldown)
        {
            m_cooldownLeftTime = m_cooldownEndTime - nowMS;

            if( m_cooldownLeftTime <= 0 )
            {
                DoCooldownEnd();
            }
        }
    }

    public void Idle()
    {
        m_state = State.Idle;

        if( onSpecialIdle != null ){ onSpecialIdle(SpecialId); }
    }

    private void DoActiveBegin()
    {
        // The effect is applied before the stamps are taken, and the begin event carries those
        // same stamps.
        m_state = State.Active;

        // effect
        AddEffect();

        // record
        m_activeBeginTime = TimeUtil.CurrentMilliseconds;
        m_activeEndTime = m_activeBeginTime + ActiveDuration;

        // event
        if( onSpecialActiveBegin != null ){ onSpecialActiveBegin(SpecialId, m_activeBeginTime, m_activeEndTime); }
    }

    private void DoActiveEnd()
    {
        // Removes the effect and then starts the cooldown, so an active phase always leads to
        // cooldown and never straight to Idle.
        m_activeLeftTime = 0;

        // effect
        RemoveEffect();

        // event
        if( onSpecialActiveEnd != null ){ onSpecialActiveEnd(SpecialId); }

        // next
        DoCooldownBegin();
    }

    public void Active()
    {
        // Only works from Idle; locked specials stay in Init, so for them, and during active or
        // cooldown, the call is ignored.
        if( GetState() != State.Idle ){ return; }

         // route
        DoActiveBegin();
    }

    public void ActiveOver()
    {
        // Ends the active phase early; the special still enters cooldown, timed from its original
        // activation.
        if( GetState() != State.Active ){ return; }
        DoActiveEnd();
    }

    private void DoCooldownBegin()
    {
        m_state = State.Cooldown;

        // record
        m_cooldownBeginTime = m_activeBeginTime;
        // Cooldown is timed from activation, not from the end of the active phase: begin 0, active
        // 30000 and cooldown 60000 end the active phase at 30000 and the cooldown at 60000.
        m_cooldownEndTime = m_cooldownBeginTime + CooldownDuration;

        // event
        if( onSpecialCooldownBegin != null ){ onSpecialCooldownBegin(SpecialId, m_cooldownBeginTime, m_cooldownEndTime); }
    }

    private void DoCooldownEnd()
    {
        // Zeroes the remaining time and returns the special to Idle, which raises the idle event.
        m_cooldownLeftTime = 0;

        // event
        if( onSpecialCooldownEnd != null ){ onSpecialCooldownEnd(SpecialId); }

        // next
        Idle();
    }

    public void CooldownOver()
    {
        if( GetState() != State.Cooldown ){ return; }
        DoCooldownEnd();
    }

    public bool IsCooldowning()
    {
        State state = GetState();
        if(state == State.Cooldown){ return true; }
        return false;
    }

    private static int StateToStateFlag(State state)
    {
        int stateFlag = (int)state;
        return stateFlag;
    }

    private static State StateFlagToState(int stateFlag)
    {
        // A plain cast accepts any int; values outside the enum fall through the switch in
        // InitState and leave m_state unchanged.
        State state = (State)stateFlag;
        return state;
    }

    public void SetData(Data data)
    {
        // A null argument is ignored. m_state is not set here, so Init must follow for the
        // restored values to take effect.
        if( data == null ){ return; }
        m_isUnlocked = data.isUnlocked;
        m_stateFlag = data.stateFlag;
        m_activeBeginTime = data.activeBeginTime;
        m_activeEndTime = data.activeEndTime;
        m_cooldownBeginTime = data.cooldownBeginTime;
        m_cooldownEndTime = data.cooldownEndTime;
    }

    public Data ToData()
    {
        Data data = new Data();
        data.isUnlocked = m_isUnlocked;
        // Refreshes m_stateFlag from the live state so the saved flag matches m_state.
        m_stateFlag = StateToStateFlag(m_state);
        data.stateFlag = m_stateFlag;
        data.activeBeginTime = m_activeBeginTime;
        data.activeEndTime = m_activeEndTime;
        data.cooldownBeginTime = m_cooldownBeginTime;
        data.cooldownEndTime = m_cooldownEndTime;
        return data;
    }

    #endregion

    public void Init()
    {
        InitState();
    }

    #region InitState
    
    private void InitState()
    {
        // Locked specials stay in Init. A saved Active does not reapply its effect; it is turned
        // into cooldown or Idle below, and a saved Init leaves the state as it is.
        if( !m_isUnlocked ){ return; }

        State savedState = StateFlagToState(m_stateFlag);
        switch(savedState)
        {
        case State.Idle:
            Idle();
            break;

        case State.Active:
            // Example: saved activation at 1000 with cooldown 60000 gives end 61000; loading at
            // 50000 resumes cooldown, loading at 70000 goes to Idle.
            m_cooldownBeginTime = m_activeBeginTime;
            m_cooldownEndTime = m_cooldownBeginTime + CooldownDuration;
            JudgeToIdleOrCooldown();
            break;

        case State.Cooldown:
            JudgeToIdleOrCooldown();
            break;
        }
    }

    private void JudgeToIdleOrCooldown()
    {
        // Decides with the stored end stamp, but DoCooldownBegin then recomputes both stamps from
        // m_activeBeginTime with the current CooldownDuration, so buffs that changed since saving
        // move the end.
        if( TimeUtil.CurrentMilliseconds >= m_cooldownEndTime )
        {
            Idle();
        }
        else
        {
            DoCooldownBegin();
        }
    }

    #endregion

    #region Effect

    /// <summary>
    /// Holds what AddEffect added so RemoveEffect subtracts exactly that amount; each AddEffect
    /// needs one RemoveEffect, because a second AddEffect overwrites this value.
    /// </summary>
    private double m_appliedEffectValue;
    private bool m_isFromAppPause;

    public void AddEffect()
    {
        // Adds to the BuffVars total for this effect type, so specials of the same type stack;
        // Invalid adds nothing. BurstDamage and TapGold also raise their begin events, and TapGold
        // sets GameEffect.isTapGolding.
        EffectType effectType = GetEffectType();
        m_appliedEffectValue = EffectValue;
        double amount = m_appliedEffectValue;
        switch(effectType)
        {
        case EffectType.BurstDamage:
            BuffVars.Special_BurstDamage += amount;
            if( onBurstDamageBegin != null ){ onBurstDamageBegin(); }
            break;

        case EffectType.ConstantDamage:
            BuffVars.Special_ConstantDamage += amount;
            break;

        case EffectType.CriticalChanceBoost:
            // 爆炸击中小怪暴击率加成50%
            BuffVars.Special_CriticalChanceBoost += amount;
            break;

        case EffectType.AllGMDPSDamage:
            BuffVars.Special_AllGMDPSDamage += amount;
            break;

        case EffectType.TapDamageIncrease:
            BuffVars.Special_BonusTapdamageActive += amount;
            break;

        case EffectType.TapGold:
            BuffVars.Special_TapGold += amount;
            GameEffect.isTapGolding = true;
            
            if( onTapGoldBegin != null ){ onTapGoldBegin(); }
            break;
        }       
    }

    public void RemoveEffect()
    {
        // Mirrors AddEffect case by case, undoing the same total and raising the matching end
        // events.
        EffectType effectType = GetEffectType();
        double amount = m_appliedEffectValue; // 不要再去读配置表计算了, 防止buff变动
        switch(effectType)
        {
        case EffectType.BurstDamage:
            BuffVars.Special_BurstDamage -= amount;
            if( onBurstDamageEnd != null ){ onBurstDamageEnd(); }
            break;
            
        case EffectType.ConstantDamage:
            BuffVars.Special_ConstantDamage -= amount;
            break;
            
        case EffectType.CriticalChanceBoost:
            BuffVars.Special_CriticalChanceBoost -= amount;
            break;

        case EffectType.AllGMDPSDamage:
            BuffVars.Special_AllGMDPSDamage -= amount;
            break;

        case EffectType.TapDamageIncrease:
            BuffVars.Special_BonusTapdamageActive -= amount;
            break;

        case EffectType.TapGold:
            BuffVars.Special_TapGold -= amount;
            GameEffect.isTapGolding = false;

            if ( onTapGoldEnd != null ){ onTapGoldEnd(); }
            break;
        }      
    }

    #endregion
}
