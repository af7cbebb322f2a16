/// <summary>
/// Role of a fighter; the names are parsed case-sensitively from DropCreditsCount heroType.
/// </summary>
public enum AniformType
{
    Player,
    EnemyCommon,
    EnemyBoss,
    EnemyChampion,
    EnemyChest,
}
