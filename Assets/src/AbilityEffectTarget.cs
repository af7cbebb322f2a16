/// <summary>
/// Who an ability effect applies to; parsed case-insensitively by StringToEnum (fallback Caster).
/// </summary>
public enum AbilityEffectTarget
{
    Caster,
}
