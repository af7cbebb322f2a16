/*
 * Computes and applies the next monster upgrade: buying levels with soft currency, or paying to
 * unlock the next locked special, capped at a configured maximum level. Calcualte caches the
 * chosen action, its cost and its damage gain in static fields; the getters and HasEnoughMoney
 * read that cache, and DoIt spends against it and then recomputes through UpdateState. Calcualte
 * therefore has to run before DoIt or the getters. Listeners learn of level-ups, unlocks, state
 * changes and a changed step type through static events.
 */
using System;
using UnityEngine;

public class MonsterLevelUp
{
    /// <summary>
    /// LevelUpMonster buys levels, UnlockSpecial pays for the next special, and DoNothing is set at
    /// the level cap.
    /// </summary>
    public enum State
    {
        LevelUpMonster = 1,
        UnlockSpecial,
        DoNothing
    }

    public static event Action<int, double> onMonsterLevelUp;
    public static event Action onUnlockSpecial;
    public static event Action<State> onMonsterStatusChanged;
    public static event Action onSelectTypeChange;

    public static bool IsMaxValue
    {
        get
        {
            return PlayerDataMgr.Instance.monsterLevel >= GetAniformMaxLevel();
        }
    }

    /// <summary>
    /// Result cache written by Calcualte and read by DoIt, HasEnoughMoney and the getters.
    /// </summary>
    static AniformSpecial m_nextLockedSpecial;
    static int m_targetLevel;
    static double m_cost;
    static double m_addDPS;
    static int m_level;
    static State m_state;
    static int m_unlockLevel;
    /// <summary>
    /// The last step type, compared by Calcualte so onSelectTypeChange fires only when it differs.
    /// </summary>
    static HeroLevelUpType m_levelUpType;

    static int GetAniformMaxLevel()
    {
        int maxLevel = ChaosModule.commonParamCfg.GetInt("AniformMaxLevel");
        return maxLevel;
    }


    /// <summary>
    /// Returns without changing anything when there is no special manager. Below the next special's
    /// unlock level, or with none left, the action is LevelUpMonster, priced as the sum of
    /// per-level prices up to the target. At or above it the special comes first; when
    /// EvloveStatus.Instance.Calcualte() returns true there, the cost and state from the previous
    /// calculation are left in place.
    /// </summary>
    public static void Calcualte(HeroLevelUpType levelUpType)
    {
        AniformSpecialMgr specialMgr = AniformSpecialModule.Instance.SpecialMgr;


        if (specialMgr == null)
        {
            return;
        }

        int maxLevel = GetAniformMaxLevel();

        int nextLockedSpecial = specialMgr.GetNextLockedSpecial();
        m_nextLockedSpecial = specialMgr.GetByIndex(nextLockedSpecial);
        m_targetLevel = CalculateTargetLevel(levelUpType);

        if (m_nextLockedSpecial == null || PlayerDataMgr.Instance.monsterLevel < m_nextLockedSpecial.UnlockLevel)
        {
            m_cost = Formular.Ceil(LevelUpSoftCurrency(PlayerDataMgr.Instance.monsterLevel, m_targetLevel));
            m_addDPS = Formular.CalculateActiveDamage(PlayerDataMgr.Instance.monsterLevel, m_targetLevel);
            m_state = State.LevelUpMonster;
        }
        else
        {
            if (!EvloveStatus.Instance.Calcualte())
            {
                //Special Unlock
                if ((int)Formular.Ceil(m_nextLockedSpecial.UnlockCost) == 0)
                {
                    // A special whose rounded-up cost is 0 is unlocked on the spot and the
                    // level-up is priced against the following special instead, so a free unlock
                    // is not offered as its own step.
                    m_nextLockedSpecial.Unlock();

                    nextLockedSpecial = specialMgr.GetNextLockedSpecial();
                    m_nextLockedSpecial = specialMgr.GetByIndex(nextLockedSpecial);
                    m_targetLevel = CalculateTargetLevel(levelUpType);

                    m_cost = Formular.Ceil(LevelUpSoftCurrency(PlayerDataMgr.Instance.monsterLevel, m_targetLevel));
                    m_addDPS = Formular.CalculateActiveDamage(PlayerDataMgr.Instance.monsterLevel, m_targetLevel);
                    m_state = State.LevelUpMonster;
                }
                else
                {
                    // Otherwise the next action is paying the rounded-up UnlockCost; m_unlockLevel
                    // keeps the level that made this unlock required.
                    m_cost = Formular.Ceil(m_nextLockedSpecial.UnlockCost);
                    m_unlockLevel = m_nextLockedSpecial.UnlockLevel;
                    m_state = State.UnlockSpecial;
                }
            }
        }

        // The level cap overrides everything above: state DoNothing, zero cost and gain, and a
        // target equal to the cap. The type change is stored and reported only when EvloveStatus
        // reports false; otherwise the stored type stays as it was.
        if (PlayerDataMgr.Instance.monsterLevel >= maxLevel)
        {
            m_state = State.DoNothing;
            m_cost = 0.0;
            m_addDPS = 0.0;

            m_targetLevel = maxLevel;
            if (m_levelUpType != levelUpType)
            {
                if (!EvloveStatus.Instance.Calcualte())
                {
                    m_levelUpType = levelUpType;

                    if (onSelectTypeChange != null)
                    {
                        onSelectTypeChange();
                    }
                }
            }
            return;
        }


        // Below the cap the new type is always stored at the end, but the change event fires only
        // when EvloveStatus reports false.
        if (!EvloveStatus.Instance.Calcualte())
        {
            if (m_levelUpType != levelUpType)
            {
                m_levelUpType = levelUpType;

                if (onSelectTypeChange != null)
                {
                    onSelectTypeChange();
                }
            }
        }
        m_levelUpType = levelUpType;
    }

    /// <summary>
    /// Adds 1, 10 or 100 levels, or for Add_S the distance to the next special's unlock level (or
    /// to the cap when none is locked), then clamps to the cap; level 95 with Add_10 and a cap of
    /// 100 gives 100. Other types add 1. Reads m_nextLockedSpecial, so that field must be set
    /// first, as Calcualte does.
    /// </summary>
    private static int CalculateTargetLevel(HeroLevelUpType type)
    {
        int maxLevel = GetAniformMaxLevel();

        int delta = 1;
        if (type == HeroLevelUpType.Add_1)
        {
            delta = 1;
        }
        else if (type == HeroLevelUpType.Add_10)
        {
            delta = 10;
        }
        else if (type == HeroLevelUpType.Add_100)
        {
            delta = 100;
        }
        else if (type == HeroLevelUpType.Add_S)
        {
            if (m_nextLockedSpecial != null)
            {
                delta = m_nextLockedSpecial.UnlockLevel - PlayerDataMgr.Instance.monsterLevel;
            }
            else
            {
                delta = maxLevel - PlayerDataMgr.Instance.monsterLevel;
            }
        }

        int level = PlayerDataMgr.Instance.monsterLevel + delta;
        if (level > maxLevel)
        {
            level = maxLevel;
        }
        return level;
    }



    /// <summary>
    /// Returns false without spending when the cached cost can't be paid. A level-up spends m_cost,
    /// sets the cached target level and raises onMonsterLevelUp with the new level and the
    /// remaining currency; if EvloveStatus then reports true it returns false without
    /// recalculating. Unlocking spends and unlocks the cached special. Both paths otherwise
    /// recompute through UpdateState; DoNothing only logs and returns true.
    /// </summary>
    public static bool DoIt()
    {
        if (!HasEnoughMoney())
        {
            return false;
        }

        if (m_state == State.LevelUpMonster)
        {
            GameEconomic.CostSoftCurrency(m_cost);
            PlayerDataMgr.Instance.monsterLevel = m_targetLevel;
            if (onMonsterLevelUp != null)
            {
                onMonsterLevelUp(PlayerDataMgr.Instance.monsterLevel, GameEconomic.SoftCurrency);
            }
            if (EvloveStatus.Instance.Calcualte())
            {
                return false;
            }
            UpdateState();
        }
        else if (m_state == State.UnlockSpecial)
        {
            GameEconomic.CostSoftCurrency(m_cost);
            m_nextLockedSpecial.Unlock();
            if (onUnlockSpecial != null)
            {
                onUnlockSpecial();
            }
            UpdateState();
        }
        else if (m_state == State.DoNothing)
        {
            CLog.LogError("m_state = State.DoNothing. Is this possible?");
        }

        return true;
    }

    /// <summary>
    /// Recomputes with the last step type, then reports the resulting state.
    /// </summary>
    public static void UpdateState()
    {
        Calcualte(m_levelUpType);
        if (onMonsterStatusChanged != null)
        {
            onMonsterStatusChanged(m_state);
        }
    }

    public static bool HasEnoughMoney()
    {
        if (GameEconomic.SoftCurrency >= m_cost)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sums the price of each level gained, from currentLevel+1 through ToLevel; 5 to 7 adds the
    /// prices of levels 6 and 7, and a target at or below the current level costs 0.
    /// </summary>
    static double LevelUpSoftCurrency(int currentLevel, int ToLevel)
    {
        double ret = 0.0;
        for (int i = currentLevel + 1; i <= ToLevel; i++)
        {
            ret += Formular.AniformLevelUpPrice(i);
        }
        return ret;
    }

    /// <summary>
    /// Returns the value cached by the last Calcualte, as do the other getters below.
    /// </summary>
    public static double GetCost()
    {
        return m_cost;
    }

    public static double GetDtDPS()
    {
        return m_addDPS;
    }

    public static State GetState()
    {
        return m_state;
    }

    public static int GetUnlockLevel()
    {
        return m_unlockLevel;
    }
}
