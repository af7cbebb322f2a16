// Placeholder until issue 6: one evolve step of the player's aniform.
public class Evlove
{
}
