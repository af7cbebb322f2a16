/*
 * Maps one comma-separated data row, read through FileHelpers, onto these public fields in their
 * declared order, so reordering fields changes which column each one reads; the file's first line
 * and any empty lines are skipped.
 */
using FileHelpers;

[IgnoreFirst]
[IgnoreEmptyLines]
[DelimitedRecord(",")]
public class AniformEntry
{
    public string monsterId;

    public int monsterIndex = 0;

    public int evolveLevel = 0;

    public string monsterName;

    public int skin = 0;

    public int element = 0;

    public int monsterClass = 0;

    public float criticalHitChance = 0.0f;

    public float criticalHitDamage = 0.0f;


    public string icon;

    public string weapon;
    public string material;

    public int rarity = 0;

   public int tapDamageBonus;

    public int allDamageBonus;

    public int creditDropFromHighValueOpponent;

    // 击杀奖励龙币
    public int creditDropFromRegularOpponent;
}
