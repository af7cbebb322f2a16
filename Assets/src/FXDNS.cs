/// <summary>
/// Resolves an effect name of the AF tables to the name of the effect data to play, per aniform. The
/// game and the FX editor each keep one; no rename is ever set, so a name resolves to itself.
/// </summary>
public class FXDNS
{
    public string GetRealFXName(string fxName, int aniformIndex)
    {
        return fxName;
    }
}
