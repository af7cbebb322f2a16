/// <summary>
/// Level-up step chosen on the genetic modification tabs: +1, +10, +100 levels, or Add_S.
/// </summary>
public enum HeroLevelUpType
{
    Add_1,
    Add_10,
    Add_100,
    Add_S,
}
