/// <summary>
/// What an ability effect does; parsed case-insensitively by StringToEnum (fallback Property).
/// The names build the localization keys "Effect_&lt;type&gt;".
/// </summary>
public enum AbilityEffectType
{
    Property,
    AddBuff,
    DelBuff,
    BuffExtValue,
    PlayFX,
    StopFX,
    Action,
}
