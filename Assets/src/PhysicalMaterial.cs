/// <summary>
/// Surface of a defender, used to pick its be-hit sound; parsed case-insensitively
/// (StringToEnum.StringToPhysicalMaterial), Invalid when the text does not parse.
/// </summary>
public enum PhysicalMaterial
{
    Invalid = 0,
}
