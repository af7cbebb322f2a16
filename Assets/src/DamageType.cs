/// <summary>
/// Kind of damage a buff filter matches; parsed case-insensitively by StringToEnum (fallback Bashing).
/// </summary>
public enum DamageType
{
    Bashing,
}
