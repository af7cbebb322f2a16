/// <summary>
/// One row of the evolve table: the value and time of the evolve DPS effect (GameEffect Evolve_AllDPSDamage).
/// </summary>
public class EvlovePrototype
{
    public double effectValue;
    public int effectTime;
}
