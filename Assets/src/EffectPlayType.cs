/// <summary>
/// How an effect definition plays (EffectData.playType): Once lasts its duration times its count,
/// Loop lasts until it is stopped.
/// </summary>
public enum EffectPlayType
{
    Once,
    Loop,
}
