// Placeholder until issue 4: every module's payload gathered into and handed back from the save dictionary.
using System.Collections.Generic;

public static class LoadSaveImpl
{
    public static Dictionary<string, object> SaveTo()
    {
        throw new System.NotImplementedException();
    }

    public static void LoadFrom(Dictionary<string, object> dict)
    {
        throw new System.NotImplementedException();
    }
}
