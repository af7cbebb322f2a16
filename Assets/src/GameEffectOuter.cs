/*
 * Connects evolve events to the effect system. When an evolve finishes, it starts a DPS effect
 * built from the evolve config row and remembers the effect's id. When an evolve starts, it ends
 * that effect early. When the effect ends, it clears the stored id.
 */
using UnityEngine;

public class GameEffectOuter : MonoBehaviour {
    /// <summary>
    /// 0 means no tracked effect, since manager ids start at 1.
    /// </summary>
    private long m_evolveEffectId;

    public GameEffectOuter() {
    }

    private void Start() {
        EvolveStageMgr.OnEvolveEffectStart += HandleOnEvolveStart;
        EvolveStageMgr.onEvloveFinish += HandleOnEvolveFinish;
        GameEffect.onEffectEnd += HandleOnEffectEnd;
    }

    private void OnDestroy() {
        EvolveStageMgr.OnEvolveEffectStart -= HandleOnEvolveStart;
        EvolveStageMgr.onEvloveFinish -= HandleOnEvolveFinish;
        GameEffect.onEffectEnd -= HandleOnEffectEnd;
    }

    public void HandleOnEvolveStart() {
        if (m_evolveEffectId == 0)
            return;

        GameEffectMgr effectMgr = GameEffectModule.Instance.GetEffectMgr();
        GameEffect effect = effectMgr.FindById(m_evolveEffectId);
        if (effect != null) {
            // DoFinish raises onEffectEnd, and HandleOnEffectEnd then resets m_evolveEffectId to
            // 0.
            effect.DoFinish();
        }
    }

    public void HandleOnEvolveFinish(int specialId) {
        int evolveLevel = PlayerDataMgr.Instance.EvolveLevel;
        // For example, EvolveLevel 3 reads config row 2.
        int cfgId = evolveLevel - 1;
        EvloveCfg cfg = EvloveModule.Instance.EvloveCfg;
        EvlovePrototype prototype = cfg.GetByItemId(cfgId);

        GameEffect effect = new GameEffect(GameEffect.EffectType.Evolve_AllDPSDamage, prototype.effectValue, prototype.effectTime);
        GameEffectMgr effectMgr = GameEffectModule.Instance.GetEffectMgr();
        // The effect is added before DoBegin, so its id is set and FindById finds it by the time
        // begin listeners run.
        m_evolveEffectId = effectMgr.Add(effect);
        effect.DoBegin();
    }

    public void HandleOnEffectEnd(GameEffect effect) {
        GameEffect.EffectType effectType = effect.GetEffectType();

        switch (effectType) {
            case GameEffect.EffectType.Evolve_AllDPSDamage:
                // Any Evolve_AllDPSDamage effect ending clears the id, not only the tracked one.
                m_evolveEffectId = 0;
                break;
        }
    }
}
