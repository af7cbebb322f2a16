using System.Collections.Generic;

/// <summary>
/// The evolve steps of the player's aniform, one a row of the evolve table, in table order. Count
/// is the number of evolves: an aniform at evolve level Count+1 has none left.
/// </summary>
public class EvloveMgr
{
    private List<Evlove> m_evloves = new List<Evlove>();

    public void AddItems(EvloveCfg cfg)
    {
        foreach(EvlovePrototype prototype in cfg.Prototypes)
        {
            m_evloves.Add(new Evlove(prototype));
        }
    }

    public int Count{ get{ return m_evloves.Count; } }

    /// <summary>
    /// The evolve that takes the place of unlocking the special at this index, or null.
    /// </summary>
    public Evlove GetBySpecialIndex(int specialIndex)
    {
        foreach(Evlove evlove in m_evloves)
        {
            if( evlove.SpecialIndex == specialIndex ){ return evlove; }
        }
        return null;
    }

    public void ClearItems()
    {
        m_evloves.Clear();
    }
}
