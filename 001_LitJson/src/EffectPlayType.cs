/// <summary>
/// How an effect definition plays (EffectData.playType); the code names no member.
/// </summary>
public enum EffectPlayType
{
}
