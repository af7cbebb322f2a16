/// <summary>
/// Type of an effect definition (EffectData.type); the code names no member.
/// </summary>
public enum EffectType
{
}
