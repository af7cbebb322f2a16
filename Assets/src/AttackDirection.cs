/// <summary>
/// Direction of an attack or hit. The compass names are parsed case-sensitively from upper-case
/// animation event strings; Straight is the answer for no compass direction.
/// </summary>
public enum AttackDirection
{
    Straight,
    N,
    NE,
    E,
    SE,
    S,
    SW,
    W,
    NW,
}
