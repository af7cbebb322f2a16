/*
 * Module singleton that owns one GameEffectMgr from OnLoad to OnRelease and ticks it every 0.2
 * seconds.
 */
using System;
using UnityEngine;

public class GameEffectModule : GameModule {
    // Single
    private static GameEffectModule m_instance;
    public static GameEffectModule Instance { get { return m_instance; } }

    private GameEffectMgr m_effectMgr;

    public GameEffectModule() {
    }

    private void Awake() {
        // Instance is null until this Awake runs.
        m_instance = this;
        ModuleMgr.Instance.Register(m_instance);
    }

    private void Start() {
        // Invoked by method name, so renaming UpdateEffectMgr stops the ticks without any error.
        InvokeRepeating("UpdateEffectMgr", 0, 0.2f);
    }

    public override void OnLoad() {
        m_effectMgr = new GameEffectMgr();
    }

    public override void OnRelease() {
        m_effectMgr = null;
    }

    public GameEffectMgr GetEffectMgr() {
        return m_effectMgr;
    }

    private void UpdateEffectMgr() {
        // Covers ticks before OnLoad or after OnRelease.
        if (m_effectMgr != null)
            m_effectMgr.Update();
    }
}
