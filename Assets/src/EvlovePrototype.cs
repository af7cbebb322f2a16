/// <summary>
/// One row of the evolve table: the special whose unlock is the evolve, and the value and time of
/// the evolve DPS effect (GameEffect Evolve_AllDPSDamage).
/// </summary>
public class EvlovePrototype
{
    public int itemId;
    public int specialIndex;
    public double effectValue;
    public int effectTime;

    public EvlovePrototype(EvloveEntry entry)
    {
        this.itemId = entry.itemId;
        this.specialIndex = entry.specialIndex;
        this.effectValue = entry.effectValue;
        this.effectTime = entry.effectTime;
    }
}
