// Placeholder until issue 8: the draw of a player group (Load is written: the start loads the table).
using System.Collections.Generic;
using FileHelpers;
using UnityEngine;

public class LotteryCfg : IAsset
{
    private List<LotteryPrototype> m_cfgs = new List<LotteryPrototype>();

    /// <summary>
    /// Like the other tables: false when the asset is missing, a bad row throws from FileHelpers.
    /// </summary>
    public bool Load(string bundleName, string assetName)
    {
        m_cfgs.Clear();

        TextAsset text = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (text == null)
            return false;

        FileHelperEngine engine = new FileHelperEngine(typeof(LotteryEntry));
        foreach (LotteryEntry entry in engine.ReadString(text.text) as LotteryEntry[])
        {
            m_cfgs.Add(new LotteryPrototype(entry));
        }
        return true;
    }

    public LotteryPrototype GetByGroupId(int groupId)
    {
        throw new System.NotImplementedException();
    }

    public int LotteryAniforms(int playerGroup, bool useBetterGroup)
    {
        throw new System.NotImplementedException();
    }
}
