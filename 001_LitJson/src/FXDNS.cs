using System.Collections.Generic;

/// <summary>
/// Resolves an effect name of the AF tables to the name of the effect data to play, per aniform. The
/// game and the FX editor each keep one; a name with no rename resolves to itself.
/// </summary>
public class FXDNS
{
    private Dictionary<string, string> m_realNames = new Dictionary<string, string>();

    public void SetRealFXName(string fxName, int aniformIndex, string realFXName)
    {
        m_realNames[aniformIndex + ":" + fxName] = realFXName;
    }

    public string GetRealFXName(string fxName, int aniformIndex)
    {
        string realFXName;
        if (m_realNames.TryGetValue(aniformIndex + ":" + fxName, out realFXName))
        {
            return realFXName;
        }
        return fxName;
    }
}
