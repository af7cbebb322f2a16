/*
 * Holds the fight state of one combatant, player or enemy, built from an AniformInfo: hit points,
 * damage figures, critical-hit values from config plus buff variables, a boss deadline and an
 * attack counter. Animation calls are passed on to a shared AnimationController, the static player
 * or enemy instance chosen by side in the constructor. Enemy hit points start at a total derived
 * from the current stage and type. The player's total is fixed at 1, and its active damage is
 * computed from the monster level on creation. Callers add to the passive damage pool, and reading
 * it drains it.
 */
using UnityEngine;

public class FightRuntime
{
	/// <summary>
	/// Raised by both AutoAttack and TapAttack; it only goes back to zero through
	/// ResetConsecutiveAttackCount.
	/// </summary>
	public int consecutiveAttackCount;

    /// <summary>
    /// Not owned here: it is assigned from the shared static player or enemy controller, so two
    /// runtimes of the same side drive the same controller.
    /// </summary>
    AnimationController animationController = null;

    public bool isPlayer;

    double m_hp;

    public AniformType aniformType;

    float initCriticalHitChance;
    float initCriticalHitDamageRate;
    double m_totalHp = 0;
    double m_activeDamage;

    /// <summary>
    /// Absolute Time.time deadline, set only for bosses and champions; for other types it stays 0.
    /// </summary>
    float m_bossTime;

    /// <summary>
    /// Collects passive damage until PassiveDamage is read.
    /// </summary>
    double m_passiveDamagePool;

    public bool isDead = false;

    public int killGenModCount = 0;

    public FightRuntime(AniformInfo monsterInfo)
    {
        // aniformType and isPlayer must be set before TotalHP is read below, because TotalHP
        // branches on both.
        this.aniformType = monsterInfo.monsterType;

        if (aniformType == AniformType.Player)
        {
            isPlayer = true;
            animationController = AnimationController.s_player;
        }
        else
        {
            isPlayer = false;
            animationController = AnimationController.s_enemy;
            m_hp = this.TotalHP;
        }

        var cfg = monsterInfo.monsterCfg;

        initCriticalHitChance = cfg.criticalHitChance;
        initCriticalHitDamageRate = cfg.criticalHitDamage;

        if (aniformType == AniformType.EnemyBoss || aniformType == AniformType.EnemyChampion)
        {
            // The deadline is the current game time plus the configured limit, e.g. 12.5 + 30
            // gives 42.5.
            m_bossTime = UnityEngine.Time.time + PlayerDataMgr.Instance.BossFightTimeLimit;
        }

        if (isPlayer)
        {
            UpdateActiveDamage();
        }
    }

    public void ResetConsecutiveAttackCount()
    {
        this.consecutiveAttackCount =  0;
    }

    public double TotalHP
    {
        get
        {
            // The player's total is a constant 1, while enemy hit points live in m_hp.
            if(isPlayer)
            {
                return 1;
            }
            // Computed on first read and cached; a non-positive result is recomputed on the next
            // read.
            if(m_totalHp <=0)
            {
                m_totalHp = Formular.CalculateOpponentHp(PlayerDataMgr.Instance.currentStage, aniformType);
            }
            return m_totalHp;
        }
    }

    public double CurrentHP
    {
        get { return m_hp; }
    }

    /// <summary>
    /// Adds the argument as is, so damage is passed as a negative value; nothing clamps the result
    /// at zero or at TotalHP.
    /// </summary>
    public void ModifyHp(double _hp)
    {
        m_hp += _hp;
    }

    public double ActiveDamage
    {
        get
        {
            return m_activeDamage;
        }
    }

    public void UpdateActiveDamage()
    {
        m_activeDamage = Formular.CalculateActiveDamage(PlayerDataMgr.Instance.monsterLevel);
    }

    public double PassiveDamage
    {
        get
        {
            // Read-and-reset: a second read with no AddPassiveDamage in between returns 0.
            double p = m_passiveDamagePool;
            m_passiveDamagePool = 0;
            return p;
        }
    }

    public void AddPassiveDamage( double damage )
    {
        m_passiveDamagePool += damage;
    }

    public double PassiveDamagePerSecond
    {
        get
        {
            return HeroModule.Instance.GetHeroTotalDPS();
        }
    }

    public float CriticalHitChance
    {
        get
        {
            // Percent values are summed and then scaled to a fraction, e.g. 5 + 2 + 0 + 3 = 10,
            // giving 0.1.
            var val = ( initCriticalHitChance + BuffVars.Genetic_CritChance + BuffVars.Special_CriticalChanceBoost + BuffVars.SkillTree_AddCritChance ) / 100;
            return (float)val;
        }
    }

    public float CriticalHitDamageRate
    {
        get
        {
            var geneticDamageRate = Formular.DoublePercentToDouble(BuffVars.Genetic_CritDamage);
            var skillTreeDamageRate = Formular.DoublePercentToDouble(BuffVars.SkillTree_AddCritDamage);
            // Genetic and skill-tree bonuses scale only the base bonus, e.g. base 50 with bonuses
            // summing to 0.2 gives 1 + 0.5 × 1.2 = 1.6.
            var val = 1 + ( initCriticalHitDamageRate / 100 ) * (1 + geneticDamageRate + skillTreeDamageRate);
            return (float)val;
        }
    }

    public float BossTime {
        get {
            return m_bossTime;
        }
    }

    public void TriggerDeath(AttackDirection direction = AttackDirection.E, bool isSpecial = false)
    {
        // The player uses its own death trigger, and only enemies receive the hit direction and
        // special flag.
        if (isPlayer)
        {
            animationController.TriggerPlayerDie();
        }
        else
        {
            animationController.TriggerDeath(direction, isSpecial);
        }
    }

    public void AutoAttack(string animationEntrance,float t)
    {
        animationController.TriggerAutoAttack(animationEntrance,t);
        consecutiveAttackCount++;
    }

    public void TapAttack(string animationEntrance, float t)
    {
        animationController.TriggerTapHit(animationEntrance, t);
        consecutiveAttackCount++;
    }

    public bool IsSpecial
    {
        get
        {
            return animationController.IsSpecial();
        }
    }

    public bool IsDeath
    {
        get
        {
            return animationController.IsDeath();
        }
    }


    public void TriggerBeHit(AttackDirection direction,bool isSpecial)
    {
        animationController.TriggerBeHit(direction,isSpecial);
    }

    public bool IsTag(string tag)
    {
        return animationController.IsTag(tag);
    }

    public void TapSpeedRecover()
    {
        animationController.TapSpeedRecover();
    }

    public void Revive()
    {
        animationController.Revive();
    }

    public bool IsIdle
    {
        get
        {
            // Reports not idle when no controller is attached, instead of calling into it.
            if (animationController == null)
            {
                return false;
            }
            return animationController.IsIdle();

        }
    }

    public void ChangeSpeed(float speed)
    {
        animationController.ChangeSpeed(speed);
    }

    public void TriggerSpecial()
    {
        animationController.TriggerSpecial();
    }

    public void ToIdle(float t)
    {
        animationController.ToIdle(t);
    }

    public void TriggerIdle()
    {
        animationController.TriggerIdle();
    }

    public void TriggerVictoryChampion()
    {
        animationController.CrossFade("victoryChampion", 0.4f);
    }

    public void TriggerPlayerJumpOut()
    {
        animationController.PlayAnim("meJumpOut");
    }

    public void TriggerPlayerJumpIn()
    {
        // Skips the jump-in while a victory animation is playing, so the victory animation is not
        // cut off.
        if (!animationController.IsPlayingVictory())
        {
            animationController.PlayAnim("meJumpIn");
        }

    }

    public void TriggerFastKilled(AttackDirection direction)
    {
        animationController.TriggerKilled(direction);
    }
}
