/// <summary>
/// Represents one hero skill whose fixed data comes from a prototype, while the skill itself tracks
/// whether it is unlocked. Unlock sets the flag once, then calls Hero's begin notification, applies
/// the effect and calls Hero's unlock notification. AddEffect adds the prototype value to a shared
/// BuffVars stat or to the owning hero's own buff, chosen by effect type, and RemoveEffect
/// subtracts the stored amount, while Evolve calls the hero's Evolve instead. SetData and ToData
/// move only the unlock flag, checked against the skill id, to and from a Data record, and SetData
/// never applies effects.
/// </summary>
public class HeroSkill
{
    public enum EffectType
    {
        /// <summary>
        /// Invalid is the default; neither switch has a case for it, so a skill of this type adds
        /// and removes nothing.
        /// </summary>
        Invalid = 0,
        ALLGMDamage,
        ChestCreditDrop,
        CritChance,
        CritDamage,
        Evolve,
        GMDamageOnBoss,
        RegularCreditDrop,
        TapDamage,
        TapDamageFromDamage,
        ThisGMDamage
    }

    private HeroSkillTree m_skillTree;
    private HeroSkillPrototype m_prototype;
    /// <summary>
    /// Zero until the first AddEffect, so a RemoveEffect before any AddEffect subtracts nothing.
    /// </summary>
    private double m_appliedEffectValue;

    /// <summary>
    /// False at construction; only Unlock and SetData change it.
    /// </summary>
    private bool m_isUnlocked;

    public HeroSkill(HeroSkillTree skillTree, HeroSkillPrototype prototype)
    {
        m_skillTree = skillTree;
        m_prototype = prototype;
    }

    public int HeroId
    {
        get { return m_prototype.geneticId; }
    }

    public int SkillId
    {
        get { return m_prototype.bonusId; }
    }

    public string Icon
    {
        get { return m_prototype.icon; }
    }

    public bool HasStar
    {
        get { return m_prototype.hasStar; }
    }

    public int UnlockLevel
    {
        get { return m_prototype.unlockLevel; }
    }

    public string LocalizedName
    {
        get { return m_prototype.localizedName; }
    }

    public string LocalizedDesc
    {
        get { return m_prototype.localizedDesc; }
    }

    public double EffectValue
    {
        get
        {
            // Read from the prototype on every access with no scaling.
            var entryEffectValue = m_prototype.effectValue;

            return entryEffectValue;
        }
    }

    public EffectType GetEffectType()
    {
        return m_prototype.effectType;
    }


    public bool IsUnlocked()
    {
        return m_isUnlocked;
    }

    public void Unlock()
    {
        // A second Unlock returns before the notifications and AddEffect, so Unlock applies the
        // boost only once.
        if (m_isUnlocked)
            return;

        // Set before the notifications so IsUnlocked already reports true while they run, and a
        // nested Unlock from them returns early.
        m_isUnlocked = true;

        Hero.NotifyHeroSkillUnlockBegin(this.HeroId, this.SkillId);

        AddEffect();

        Hero.NotifyHeroSkillUnlock(this.HeroId, this.SkillId);
    }

    /// <summary>
    /// Keeps the value it added so RemoveEffect subtracts exactly that amount. Calling this twice
    /// without a removal adds the boost twice.
    /// </summary>
    public void AddEffect()
    {
        var effectType = GetEffectType();

        // For example, a CritChance skill with value 0.05 adds 0.05 here, and RemoveEffect later
        // takes away that same 0.05 even if the prototype value has changed since.
        m_appliedEffectValue = this.EffectValue;
        var effectValue = m_appliedEffectValue;

        switch (effectType)
        {
            case EffectType.ALLGMDamage:
                {
                    BuffVars.Genetic_AllGMDamage += effectValue;
                }
                break;
            case EffectType.GMDamageOnBoss:
                {
                    BuffVars.Genetic_GMDamageOnBoss += effectValue;
                }
                break;
            case EffectType.ThisGMDamage:
                {
                    // ThisGMDamage reaches only the owning hero through the tree, unlike the other
                    // stat types, which change global BuffVars totals.
                    m_skillTree.Hero.Buff_Genetic_ThisGMDamage += effectValue;
                }
                break;
            case EffectType.ChestCreditDrop:
                {
                    BuffVars.Genetic_ChestCreditDrop += effectValue;
                }
                break;
            case EffectType.RegularCreditDrop:
                {
                    BuffVars.Genetic_RegularCreditDrop += effectValue;
                }
                break;
            case EffectType.TapDamageFromDamage:
                {
                    BuffVars.Genetic_BonusTapDamageFromDPS += effectValue;
                }
                break;
            case EffectType.TapDamage:
                {
                    BuffVars.Genetic_BonusTapdDamagePassive += effectValue;
                }
                break;
            case EffectType.CritChance:
                {
                    BuffVars.Genetic_CritChance += effectValue;
                }
                break;
            case EffectType.CritDamage:
                {
                    BuffVars.Genetic_CritDamage += effectValue;
                }
                break;
            // Evolve acts on the hero instead of adding to a stat.
            case EffectType.Evolve:
                {
                    // Every AddEffect on an Evolve skill calls Evolve again, including when the
                    // tree reapplies all effects.
                    m_skillTree.Hero.Evolve();
                }
                break;
        }
    }

    /// <summary>
    /// Subtracts the stored value from the last AddEffect, not the current prototype value.
    /// </summary>
    public void RemoveEffect()
    {
        var effectType = GetEffectType();

        var effectValue = m_appliedEffectValue;

        switch (effectType)
        {
            case EffectType.ALLGMDamage:
                {
                    BuffVars.Genetic_AllGMDamage -= effectValue;
                }
                break;
            case EffectType.GMDamageOnBoss:
                {
                    BuffVars.Genetic_GMDamageOnBoss -= effectValue;
                }
                break;
            case EffectType.ThisGMDamage:
                {
                    m_skillTree.Hero.Buff_Genetic_ThisGMDamage -= effectValue;
                }
                break;
            case EffectType.ChestCreditDrop:
                {
                    BuffVars.Genetic_ChestCreditDrop -= effectValue;
                }
                break;
            case EffectType.RegularCreditDrop:
                {
                    BuffVars.Genetic_RegularCreditDrop -= effectValue;
                }
                break;
            case EffectType.TapDamageFromDamage:
                {
                    BuffVars.Genetic_BonusTapDamageFromDPS -= effectValue;
                }
                break;
            case EffectType.TapDamage:
                {
                    BuffVars.Genetic_BonusTapdDamagePassive -= effectValue;
                }
                break;
            case EffectType.CritChance:
                {
                    BuffVars.Genetic_CritChance -= effectValue;
                }
                break;
            case EffectType.CritDamage:
                {
                    BuffVars.Genetic_CritDamage -= effectValue;
                }
                break;
            // Evolve has nothing to undo here.
            case EffectType.Evolve:
                {

                }
                break;
        }
    }


    #region Data

    public void SetData(Data data)
    {
        // A null record leaves the current unlock flag unchanged.
        if (data == null)
        {
            return;
        }

        // Rejects data meant for another skill so one skill's unlock state is never copied onto
        // another.
        if (SkillId != data.skillId)
        {
            CLog.LogError(string.Format("HeroSkill.SetData() error. expected skillId: {0}, actual skillId: {1}", SkillId, data.skillId));
            return;
        }

        // Only the flag changes; no notifications are sent and no effect is applied, unlike
        // Unlock.
        m_isUnlocked = data.isUnlocked;
    }

    public Data ToData()
    {
        // A new record each call, so later changes to the skill do not alter a record already
        // returned.
        var data = new Data();

        data.skillId = SkillId;
        data.isUnlocked = m_isUnlocked;

        return data;
    }

    /// <summary>
    /// Holds one skill's saved state, the unit that HeroSkillTree.Data lists and serializes.
    /// </summary>
    public class Data
    {
        public int skillId;
        public bool isUnlocked;

        public Data()
        {
        }
    }

    #endregion
}
