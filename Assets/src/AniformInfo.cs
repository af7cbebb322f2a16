/// <summary>
/// Pairs a prototype with its AniformType and a display name; the name falls back to the
/// prototype's monsterName when none is passed, and IsPlayer is true only for AniformType.Player.
/// </summary>
public class AniformInfo
{
    public AniformCfg.AniformPrototype monsterCfg;
    public AniformType monsterType;

    public string localAniformName;

    public bool IsPlayer
    {
        get { return this.monsterType == AniformType.Player; }
    }

    public AniformInfo(AniformCfg.AniformPrototype _monsterCfg, AniformType _monsterType, string _name = null)
    {
        monsterCfg = _monsterCfg;
        monsterType = _monsterType;
        if (_name == null)
        {
            localAniformName = monsterCfg.monsterName;
        }
        else
        {
            localAniformName = _name;
        }
    }
}
