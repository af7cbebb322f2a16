/*
 * Holds one ability's asset data: icon, weapon type, default attack direction, effects, animation,
 * attack and hit VFX lists, and sound settings. The accessors add defaults on top of the stored
 * fields. The nested VFX and SFX classes turn their fields into ';'-separated strings and parse
 * them back. AbilitySFX chains several SFX entries with '#'. CopyVFXFrom builds fresh copies of
 * another prototype's VFX lists, so edits to one asset do not reach the other.
 */
using UnityEngine;
using System;
using System.Text;

public class AbilityPrototype : ScriptableObject
{
    public const string DEFAULT_ICON = "combo_icon_locked";

    /// <summary>
    /// Not serialized, so it is not stored with the asset; LocalizedName returns whatever runtime
    /// code assigns here, or null.
    /// </summary>
    [NonSerialized]
    public string abilityName;

    public string icon;
    public WeaponType weaponType;
    public AttackDirection attackDirection;
    public AbilityEffect[] effects;
    public string animation;
    public AttackVFX[] attackVFXs;
    public HitVFX[] hitVFXs;
    public AbilitySFX sfx;

    /// <summary>
    /// Gets the localized name.
    /// </summary>
    /// <value>The localized name.</value>
    public string LocalizedName
    {
        get
        {
            return this.abilityName;
        }
    }

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <value>The icon.</value>
    public string Icon
    {
        get
        {
            // A null or empty icon falls back to DEFAULT_ICON, so callers always get a name to
            // look up.
            return string.IsNullOrEmpty(icon) ? DEFAULT_ICON : icon;
        }
    }

    /// <summary>
    /// Gets the default attack direction.
    /// </summary>
    /// <value>The attack direction.</value>
    public AttackDirection DefaultDirection
    {
        get
        {
            return attackDirection;
        }
    }

    /// <summary>
    /// Gets the cool down.
    /// </summary>
    /// <value>The cool down.</value>
    public float CoolDown
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Joins each effect's description with a line break between entries and none after the last,
    /// so three effects produce two line breaks.
    /// </summary>
    public string GetEffectDescription(Color color)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < effects.Length; ++i)
        {
            AbilityEffect ef = effects[i];
            sb.Append(ef.GetDescription(color));
            if (i + 1 < effects.Length)
                sb.AppendLine();
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="AbilityPrototype"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current
    /// <see cref="AbilityPrototype"/>.</returns>
    public override string ToString()
    {
        // Uses the Unity object's asset name, not abilityName.
        return string.Format("[AbilityPrototype: {0}]", name);
    }

    /// <summary>
    /// Deep copy: new arrays and new element objects are made, then their fields are copied. The
    /// counts come from AttackVFXCount and HitVFXCount, which treat null as empty, so a source with
    /// null arrays leaves zero-length arrays here rather than null.
    /// </summary>
    public void CopyVFXFrom(AbilityPrototype ability)
    {
        int count = ability.AttackVFXCount;
        attackVFXs = new AttackVFX[count];
        for (int i = 0; i < count; ++i)
        {
            attackVFXs[i] = new AttackVFX();
            attackVFXs[i].CopyFrom(ability.attackVFXs[i]);
        }
        int count2 = ability.HitVFXCount;
        hitVFXs = new HitVFX[count2];
        for (int i = 0; i < count2; ++i)
        {
            hitVFXs[i] = new HitVFX();
            hitVFXs[i].CopyFrom(ability.hitVFXs[i]);
        }
    }

    /// <summary>
    /// A null array counts as 0, so callers can loop without a null check.
    /// </summary>
    public int AttackVFXCount{
        get{
            if(attackVFXs == null)
                return 0;
            return attackVFXs.Length;
        }
    }

    public int HitVFXCount
    {
        get
        {
            if (hitVFXs == null)
                return 0;
            return hitVFXs.Length;
        }
    }

    [Serializable]
    public class AttackVFX
    {
        public string name;
        public float delay;
        public float interval;
        /// <summary>
        /// Defaults to OnAttackingBegin when no time point is set.
        /// </summary>
        public EffectTimePoint timePoint = EffectTimePoint.OnAttackingBegin;

        public void CopyFrom(AttackVFX vfx)
        {
            name = vfx.name;
            timePoint = vfx.timePoint;
            delay = vfx.delay;
            interval = vfx.interval;
        }

        public override string ToString()
        {
            // Produces "name;timePoint;delay;interval", with the enum written by its name;
            // FromString reads the same order back. Both the float text and float.Parse use the
            // current culture.
            return name + ';' + timePoint + ';' + delay + ';' + interval;
        }

        public void FromString(string vfxStr)
        {
            // Needs at least four ';'-separated fields, or the indexing throws
            // IndexOutOfRangeException; extra fields are ignored. A ';' inside the name shifts
            // every later field.
            string[] entries = vfxStr.Split(new char[]{';'});
            name = entries[0];
            timePoint = entries[1].StringToEffectTimePoint();
            delay = float.Parse(entries[2]);
            interval = float.Parse(entries[3]);
        }
    }

    [Serializable]
    public class HitVFX
    {
        public string name;

        public void CopyFrom(HitVFX vfx)
        {
            name = vfx.name;         
        }

        public override string ToString()
        {
            // Concatenating with "" turns a null name into an empty string.
            return "" + name;
        }

        public void FromString(string vfxStrs)
        {
            name = vfxStrs;
        }
    }

    [Serializable]
    public class SFXCfg
    {
        public string name;
        public float delay;
        public EffectTimePoint timePoint = EffectTimePoint.OnAttackingBegin;
        /// <summary>
        /// Volume defaults to 1.0 when not set.
        /// </summary>
        public float volume = 1.0f;

        public override string ToString()
        {
            // Same layout as AttackVFX, with volume in place of interval:
            // "name;timePoint;delay;volume".
            return name + ';' + timePoint + ';' + delay + ';' + volume;
        }

        public void FromString(string sfxStrs)
        {
            string[] entries = sfxStrs.Split(new char[] { ';' });
            name = entries[0];
            timePoint = entries[1].StringToEffectTimePoint();
            delay = float.Parse(entries[2]);
            volume = float.Parse(entries[3]);
        }       
    }

    [Serializable]
    public class AbilitySFX
    {
        public SFXCfg[] configs;

        public void FromString(string abilitySFXEntry)
        {
            // '#' separates configs, so "a;OnAttackingBegin;0;1#b;OnAttackingBegin;0.2;0.5" gives
            // two SFXCfg entries. An empty string still yields one entry, and that entry throws in
            // SFXCfg.FromString because it has no second field.
            string[] entries = abilitySFXEntry.Split(new char[] { '#' });
            configs = new SFXCfg[entries.Length];
            for(int i = 0; i < entries.Length; ++i)
            {
                configs[i] = new SFXCfg();
                configs[i].FromString(entries[i]);
            }
        }
    }
    
}
