// Placeholder until issue 4: the save file (CRC32, encrypted payload, backup) written and read.
using System;
using System.Collections.Generic;

public class LoadSaveMgr
{
    // Gathers the dictionary to save (LoadSaveImpl.SaveTo).
    public Func<Dictionary<string, object>> saveImpl;
    // Hands a loaded dictionary back (LoadSaveImpl.LoadFrom).
    public Action<Dictionary<string, object>> loadImpl;

    public byte[] EncDatas { get; private set; }

    public LoadSaveMgr(string encKey, string fileName, string bakFileName, int dataFormat)
    {
        throw new System.NotImplementedException();
    }

    public static string GetFilePath(string fileName)
    {
        throw new System.NotImplementedException();
    }

    public void Load()
    {
        throw new System.NotImplementedException();
    }

    public void Save()
    {
        throw new System.NotImplementedException();
    }

    public void UpdateSavedData(uint crc, byte[] data)
    {
        throw new System.NotImplementedException();
    }
}
