/// <summary>
/// One evolve step of the player's aniform, made from its row of the evolve table.
/// </summary>
public class Evlove
{
    private EvlovePrototype m_prototype;

    public Evlove(EvlovePrototype prototype)
    {
        m_prototype = prototype;
    }

    public int SpecialIndex{ get{ return m_prototype.specialIndex; } }
}
