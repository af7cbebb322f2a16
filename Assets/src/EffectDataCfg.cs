/*
 * Stays across scene loads and keeps the effect settings in an array. Prepare indexes that array
 * by name for GetData(string), GetData(int) reads by position, and Copy overwrites a range of
 * entries from another config.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectDataCfg : MonoBehaviour
{
	public EffectData[] m_datas;
	private Dictionary<string, EffectData> m_dataDict;

    void Awake()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

	/// <summary>
	/// Must run before GetData(string), which otherwise reads a null dictionary. On duplicate names
	/// the first entry wins and later ones are logged and skipped.
	/// </summary>
	public void Prepare()
	{
		Dictionary<string, EffectData> dataDict = new Dictionary<string, EffectData>();
		foreach (var data in m_datas)
		{
			string key = data.name;
			if (dataDict.ContainsKey(key))
			{
				CLog.LogError(string.Format("EffectData {0} has the same key! effectData = {1}", this.gameObject.name, key));
				continue;
			}

			dataDict.Add(key, data);
		}

		this.m_dataDict = dataDict;
	}

	public EffectData GetData(string name)
	{
		EffectData data = null;
		m_dataDict.TryGetValue(name, out data);
		return data;
	}

    /// <summary>
    /// Valid indices run from 0 to Length-1. For example, a length of 5 allows 0 to 4.
    /// </summary>
    public EffectData GetData(int index)
    {
        if (!IsValidIndex(index))
        {
            return null;
        }

        return m_datas[index];
    }

    public bool IsValidIndex(int index)
    {
        if(index < 0 || index > m_datas.Length - 1)
        {
            return false;
        }
        return true;
    }

	/// <summary>
	/// The source range is inclusive. Copying source 2..4 to destination start 10 writes 10, 11 and
	/// 12. On the first invalid index it returns false, and copies already made stay. The
	/// dictionary keys are not rebuilt, so a copied name needs Prepare again.
	/// </summary>
	public bool Copy(EffectDataCfg src, int srcStartIndex, int srcEndIndex, int dstStartIndex)
    {
        int dstIndex = 0;
        for (int i = srcStartIndex; i <= srcEndIndex; i++)
        {
            EffectData srcData = src.GetData(i);
            if (srcData == null)
            {
                return false;
            }

            int index = dstStartIndex + dstIndex;
            EffectData dstData = GetData(index);
            if (dstData == null)
            {
                return false;
            }

            dstData.Set(srcData);

            dstIndex++;
        }

        return true;
    }
}
