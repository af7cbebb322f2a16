/// <summary>
/// Aniform class shown by the collection filter; cast from aniform_cfg.monsterClass, so the values
/// are the table's monsterClass numbers.
/// </summary>
public enum PlayerAniformType
{
    Mammal = 0,
}
