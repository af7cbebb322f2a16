// Placeholder until issue 12: maps an effect name of the tables to the real effect name for an aniform.
using System;

public class FXDNS
{
    public string GetRealFXName(string fxName, int aniformIndex)
    {
        throw new NotImplementedException();
    }
}
