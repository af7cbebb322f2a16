/// <summary>
/// What an effect's rotation follows; Character is the default of EffectData.rotation.
/// </summary>
public enum EffectRotation
{
    Character,
}
