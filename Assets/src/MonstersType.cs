/// <summary>
/// Kind of a character in the monster config (CharacterCfgEntry.monstersType); the code names no member.
/// </summary>
public enum MonstersType
{
}
