/// <summary>
/// Moment of an attack at which an effect or sound starts; parsed case-insensitively by
/// StringToEnum (fallback OnAttackFinishingBegin).
/// </summary>
public enum EffectTimePoint
{
    None,
    OnAttackingBegin,
    OnAttackFinishingBegin,
}
