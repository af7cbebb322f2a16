/*
 * Keeps a list of GameEffects, gives each a fresh id, and on each Update lets every effect finish
 * itself, then drops those no longer working.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEffectMgr {
    /// <summary>
    /// Static, so ids stay unique across manager instances. The count is incremented before use, so
    /// ids start at 1 and 0 is never a valid id.
    /// </summary>
    private static long m_idCount = 0;
    private List<GameEffect> m_effects = new List<GameEffect>();

    public GameEffectMgr() {
    }

    public long Add(GameEffect effect) {
        m_idCount++;
        effect.id = m_idCount;
        m_effects.Add(effect);
        return m_idCount;
    }

    public void Update() {
        int count = Count;
        // Walks backwards so RemoveAt does not shift entries not yet visited. An effect added but
        // not yet begun is dropped on the next tick.
        for (int i = count - 1; i >= 0; --i) {
            GameEffect effect = m_effects[i];
            effect.Update();

            if (!effect.IsWorking()) {
                m_effects.RemoveAt(i);
            }
        }
    }

    public GameEffect FindById(long id) {
        foreach(GameEffect effect in m_effects) {
            if (effect.id == id)
                return effect;
        }
        return null;
    }

    public int Count {
        get {
            return m_effects.Count;
        }
    }

    public void ResetForAniformPrestige() {
        // Finished effects stay in the list until the next Update removes them.
        foreach(GameEffect effect in m_effects) {
            effect.ResetForAniformPrestige();
        }
        BuffVars.ResetBuffsOfEvolve();
    }
}
