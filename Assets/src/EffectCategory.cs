/// <summary>
/// Category of an effect definition (EffectData.category); the code names no member.
/// </summary>
public enum EffectCategory
{
}
