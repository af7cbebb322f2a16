using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// The save file: the CRC32 of the ciphertext (UInt32), then the ciphertext (EncDec, keyed by the
/// device id) of the Int32 dataFormat followed by the save dictionary as UTF-8 JSON. Every save
/// writes the backup file, then the main file; a main file that fails its CRC loads from the backup.
/// </summary>
public class LoadSaveMgr
{
    // Gathers the dictionary to save (LoadSaveImpl.SaveTo).
    public Func<Dictionary<string, object>> saveImpl;
    // Hands a loaded dictionary back (LoadSaveImpl.LoadFrom).
    public Action<Dictionary<string, object>> loadImpl;

    string m_encKey;
    string m_filePath;
    string m_bakFilePath;
    int m_dataFormat;
    // Set once a downloaded save is written: later saves would overwrite it before the restart.
    bool m_isSavedDataUpdated = false;

    /// <summary>
    /// The game as it is now, as a save writes it (the cloud save uploads these bytes).
    /// </summary>
    public byte[] EncDatas
    {
        get
        {
            string json = JsonMapper.ToJson(saveImpl());
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms);
            writer.Write(m_dataFormat);
            writer.Write(Encoding.UTF8.GetBytes(json));
            writer.Flush();
            return EncDec.Encrypt(ms.ToArray(), m_encKey);
        }
    }

    public LoadSaveMgr(string encKey, string fileName, string bakFileName, int dataFormat)
    {
        m_encKey = encKey;
        m_filePath = GetFilePath(fileName);
        m_bakFilePath = GetFilePath(bakFileName);
        m_dataFormat = dataFormat;
    }

    public static string GetFilePath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    /// <summary>
    /// With no readable file, nothing is handed back and the game starts as a new player.
    /// </summary>
    public void Load()
    {
        Dictionary<string, object> dict = ReadFile(m_filePath);
        if (dict == null)
        {
            dict = ReadFile(m_bakFilePath);
        }
        if (dict == null)
        {
            CLog.Log("LoadSaveMgr: no saved game, a new game starts");
            return;
        }
        loadImpl(dict);
    }

    public void Save()
    {
        if (m_isSavedDataUpdated)
        {
            return;
        }

        byte[] encDatas = EncDatas;
        WriteFiles(CRC32.Crc32.GetCRC32(encDatas), encDatas);
        CLog.Log("LoadSaveMgr: saved " + m_filePath);
    }

    /// <summary>
    /// Writes a save downloaded from the server; it is loaded at the next start.
    /// </summary>
    public void UpdateSavedData(uint crc, byte[] data)
    {
        if (CRC32.Crc32.GetCRC32(data) != crc)
        {
            CLog.LogError("LoadSaveMgr: the downloaded save fails its CRC");
            return;
        }
        WriteFiles(crc, data);
        m_isSavedDataUpdated = true;
    }

    void WriteFiles(uint crc, byte[] encDatas)
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(ms);
        writer.Write(crc);
        writer.Write(encDatas);
        writer.Flush();
        byte[] bytes = ms.ToArray();

        File.WriteAllBytes(m_bakFilePath, bytes);
        File.WriteAllBytes(m_filePath, bytes);
    }

    /// <summary>
    /// Null when the file is missing, fails its CRC or does not decrypt under this device's key.
    /// </summary>
    Dictionary<string, object> ReadFile(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }

        byte[] bytes = File.ReadAllBytes(path);
        if (bytes.Length < 4)
        {
            CLog.LogError("LoadSaveMgr: damaged save " + path);
            return null;
        }
        uint crc = BitConverter.ToUInt32(bytes, 0);
        byte[] encDatas = new byte[bytes.Length - 4];
        Buffer.BlockCopy(bytes, 4, encDatas, 0, encDatas.Length);
        if (CRC32.Crc32.GetCRC32(encDatas) != crc)
        {
            CLog.LogError("LoadSaveMgr: the save fails its CRC: " + path);
            return null;
        }

        Dictionary<string, object> dict;
        int dataFormat;
        try
        {
            byte[] datas = EncDec.Decrypt(encDatas, m_encKey);
            dataFormat = BitConverter.ToInt32(datas, 0);
            string json = Encoding.UTF8.GetString(datas, 4, datas.Length - 4);
            dict = ToObject(JsonMapper.ToObject(json)) as Dictionary<string, object>;
        }
        catch (Exception e)
        {
            CLog.LogError("LoadSaveMgr: cannot read the save " + path + ": " + e.Message);
            return null;
        }

        CLog.Log("LoadSaveMgr: loaded " + path + " (format " + dataFormat + ")");
        return dict;
    }

    /// <summary>
    /// JSON objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, and values
    /// their plain types, as JSONUtil reads them.
    /// </summary>
    static object ToObject(JsonData data)
    {
        if (data == null)
        {
            return null;
        }
        if (data.IsObject)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (string key in data.Keys)
            {
                dict[key] = ToObject(data[key]);
            }
            return dict;
        }
        if (data.IsArray)
        {
            List<object> list = new List<object>();
            for (int i = 0; i < data.Count; i++)
            {
                list.Add(ToObject(data[i]));
            }
            return list;
        }
        if (data.IsString) return (string)data;
        if (data.IsInt) return (int)data;
        if (data.IsLong) return (long)data;
        if (data.IsDouble) return (double)data;
        if (data.IsBoolean) return (bool)data;
        return null;
    }
}
