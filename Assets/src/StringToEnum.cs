/*
 * Converts configuration strings into enum values, one method per enum, all following one pattern.
 * A null or empty string logs an error and returns the method's fallback value. Otherwise
 * Enum.Parse runs with case ignored, and any exception it throws is logged and also turns into the
 * fallback. Callers never receive an exception, but a returned fallback may come from either a
 * real match or a failure.
 */
using System;
using UnityEngine;

public static class StringToEnum 
{
	const string STR_EQUAL = "=";
	const string STR_GREATER_THAN = ">";
	const string STR_LESS_THAN = "<";
	const string STR_GREATER_THAN_OR_EQUAL = ">=";
	const string STR_LESS_THAN_OR_EQUAL = "<=";
	const string STR_NOT_EQUAL = "!=";
	const string STR_TRUE = "true";
	const string STR_FALSE = "false";

    /// <summary>
    /// The fallback is Caster. An input of "caster" still matches Caster, because the third
    /// Enum.Parse argument turns on case-insensitive matching.
    /// </summary>
    public static AbilityEffectTarget StringToAbilityEffectTarget(string typeStr)
    {
        // Assigned before the try: Enum.Parse throws before its result is stored, so the catch
        // below still returns this fallback.
        AbilityEffectTarget type = AbilityEffectTarget.Caster;
        if (string.IsNullOrEmpty(typeStr))
        {
            // Concatenating a null input gives empty brackets, so the message reads
            // "StringToAbilityEffectTarget[] is null or empty."
            CLog.LogError("StringToAbilityEffectTarget[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            // Enum.Parse also accepts a numeric string such as "3" and returns that number cast to
            // the enum, even when no member has that value.
            type = (AbilityEffectTarget)Enum.Parse(typeof(AbilityEffectTarget), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            // Both an ArgumentException for an unknown name and an OverflowException for a number
            // too large for the underlying type land here.
            CLog.LogError("StringToAbilityEffectTarget[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// The fallback is Property, so an empty or unknown input and the input "property" all return
    /// the same member.
    /// </summary>
    public static AbilityEffectType StringToAbilityEffectType(string typeStr)
    {
        AbilityEffectType type = AbilityEffectType.Property;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToAbilityEffectType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (AbilityEffectType)Enum.Parse(typeof(AbilityEffectType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToAbilityEffectType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// Declared as an extension method, so it can also be called as
    /// typeStr.StringToEffectTimePoint(). The fallback is OnAttackFinishingBegin.
    /// </summary>
    public static EffectTimePoint StringToEffectTimePoint(this string typeStr)
    {
        EffectTimePoint type = EffectTimePoint.OnAttackFinishingBegin;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToEffectTimePoint[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (EffectTimePoint)Enum.Parse(typeof(EffectTimePoint), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToEffectTimePoint[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// The fallback is Bashing, so a misspelled name yields Bashing and the logged error is the
    /// only trace.
    /// </summary>
    public static DamageType StringToDamageType(string typeStr)
    {
        DamageType type = DamageType.Bashing;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToDamageType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (DamageType)Enum.Parse(typeof(DamageType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToDamageType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// The fallback is SoftCurrency, so a bad string resolves to the balance slot that GameEconomic
    /// keeps for soft currency.
    /// </summary>
    public static EconomicType StringToEconomicType(string typeStr)
    {
        EconomicType type = EconomicType.SoftCurrency;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToEconomicType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (EconomicType)Enum.Parse(typeof(EconomicType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToEconomicType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// The fallback is Invalid. The input "invalid" parses to that same member, so the log is the
    /// only thing that separates it from a failure.
    /// </summary>
    public static HeroSkill.EffectType StringToHeroSkillEffectType(string typeStr)
    {
        HeroSkill.EffectType type = HeroSkill.EffectType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToHeroSkillEffectType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (HeroSkill.EffectType)Enum.Parse(typeof(HeroSkill.EffectType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToHeroSkillEffectType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

	/// <summary>
	/// Same pattern with Invalid as the fallback; an input such as "INVALID" also lands on Invalid
	/// through the case-insensitive parse.
	/// </summary>
	public static AniformSpecial.EffectType StringToAniformSpecialEffectType(string typeStr)
	{  
		AniformSpecial.EffectType type = AniformSpecial.EffectType.Invalid;
		if(string.IsNullOrEmpty(typeStr))
		{
			CLog.LogError("StringToAniformSpecialEffectType[" + typeStr + "] is null or empty.");
			return type;
		}
		
		try
		{
			type = (AniformSpecial.EffectType)Enum.Parse(typeof(AniformSpecial.EffectType), typeStr, true);
			return type;
		}
		catch(Exception e)
		{
			CLog.LogError("StringToAniformSpecialEffectType[" + typeStr + "] exception: " + e.Message);
            return type;
		}
	}

    /// <summary>
    /// Returns Skill.Category.Invalid for empty or unparsable input, after logging the method name
    /// and the raw string.
    /// </summary>
    public static Skill.Category StringToSkillCategory(string typeStr)
    {
        Skill.Category type = Skill.Category.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToSkillCategory[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (Skill.Category)Enum.Parse(typeof(Skill.Category), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToSkillCategory[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// Returns Skill.EffectType.Invalid on failure. This enum is distinct from HeroSkill.EffectType
    /// and AniformSpecial.EffectType, despite sharing the member name.
    /// </summary>
    public static Skill.EffectType StringToSkillEffectType(string typeStr)
    {
        Skill.EffectType type = Skill.EffectType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToSkillEffectType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (Skill.EffectType)Enum.Parse(typeof(Skill.EffectType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToSkillEffectType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// Returns Skill.VFormulaType.Invalid on failure; a name from the CFormulaType enum does not
    /// match here unless VFormulaType declares it too.
    /// </summary>
    public static Skill.VFormulaType StringToSkillVFormulaType(string typeStr)
    {
        Skill.VFormulaType type = Skill.VFormulaType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToSkillVFormulaType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (Skill.VFormulaType)Enum.Parse(typeof(Skill.VFormulaType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToSkillVFormulaType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// Returns Skill.CFormulaType.Invalid on failure, logging under the StringToSkillCFormulaType
    /// prefix.
    /// </summary>
    public static Skill.CFormulaType StringToSkillCFormulaType(string typeStr)
    {
        Skill.CFormulaType type = Skill.CFormulaType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToSkillCFormulaType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (Skill.CFormulaType)Enum.Parse(typeof(Skill.CFormulaType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToSkillCFormulaType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// Called by the AFPrototype constructor. An empty trigType column logs here and yields
    /// TrigType.Invalid, whose value is 0.
    /// </summary>
    public static AFPrototype.TrigType StringToFXTrigType(string typeStr)
    {
        AFPrototype.TrigType type = AFPrototype.TrigType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToFXTrigType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            // The input "fx" gives TrigType.FX through the case-insensitive match, and "2" also
            // gives FX through the numeric path. The input "5" gives the undefined value 5 without
            // throwing.
            type = (AFPrototype.TrigType)Enum.Parse(typeof(AFPrototype.TrigType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToFXTrigType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// Parses into ASPrototype.TrigType, a separate enum from AFPrototype.TrigType, and falls back
    /// to its Invalid member.
    /// </summary>
    public static ASPrototype.TrigType StringToSFXTrigType(string typeStr)
    {
        ASPrototype.TrigType type = ASPrototype.TrigType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToSFXTrigType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (ASPrototype.TrigType)Enum.Parse(typeof(ASPrototype.TrigType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToSFXTrigType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// Returns Goods.EffectType.Invalid on failure; the catch logs the exception message after the
    /// raw input.
    /// </summary>
    public static Goods.EffectType StringToGoodsEffectType(string typeStr)
    {
        Goods.EffectType type = Goods.EffectType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToGoodsEffectType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (Goods.EffectType)Enum.Parse(typeof(Goods.EffectType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToGoodsEffectType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// Returns MissionType.Invalid on failure; like the others, a numeric string passes straight
    /// through as a cast value.
    /// </summary>
    public static MissionType StringToMissionType(string typeStr)
    {
        MissionType type = MissionType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToMissionType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (MissionType)Enum.Parse(typeof(MissionType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToMissionType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// Returns StatsType.Invalid on failure; the exception text from Enum.Parse is appended to the
    /// log line.
    /// </summary>
    public static StatsType StringToStatsType(string typeStr)
    {
        StatsType type = StatsType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToStatsType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (StatsType)Enum.Parse(typeof(StatsType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToStatsType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    /// <summary>
    /// Returns WeaponType.Invalid on failure; the case-insensitive parse means "Sword" and "sword"
    /// give the same member if one exists.
    /// </summary>
    public static WeaponType StringToWeaponType(string typeStr)
    {
        WeaponType type = WeaponType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToWeaponType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            type = (WeaponType)Enum.Parse(typeof(WeaponType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToWeaponType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

	/// <summary>
	/// Returns PhysicalMaterial.Invalid on failure. This enum is the one referenced without a
	/// namespace here, not UnityEngine's physics material class.
	/// </summary>
	public static PhysicalMaterial StringToPhysicalMaterial(string typeStr)
	{  
		PhysicalMaterial type = PhysicalMaterial.Invalid;
		if(string.IsNullOrEmpty(typeStr))
		{
			CLog.LogError("StringToPhysicalMaterial[" + typeStr + "] is null or empty.");
			return type;
		}
		
		try
		{
			type = (PhysicalMaterial)Enum.Parse(typeof(PhysicalMaterial), typeStr, true);
			return type;
		}
		catch(Exception e)
		{
			CLog.LogError("StringToPhysicalMaterial[" + typeStr + "] exception: " + e.Message);
			return type;
		}
	}
}
