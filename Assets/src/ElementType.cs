/// <summary>
/// Element of an aniform, cast from the int aniform_cfg element column: Ice 0, Fire 1, Shock 2,
/// Toxin 3.
/// </summary>
public enum ElementType
{
    Ice,
    Fire,
    Shock,
    Toxin,
}
