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
        foreach (LotteryPrototype cfg in m_cfgs)
        {
            if (cfg.groupId == groupId)
                return cfg;
        }
        return null;
    }

    /// <summary>
    /// Weighted pick of the next player group (of player_aniform_select) from the chances of the
    /// player's group row: the position of the chance picked is the group, e.g. chances "30;70"
    /// give group 1 seven times in ten. With no chance above 0 the player keeps the group.
    /// </summary>
    public int LotteryAniforms(int playerGroup, bool useBetterGroup)
    {
        int group = RandomUtil.RandomByWeight(new List<int>(GetByGroupId(playerGroup).GetGroupChances(useBetterGroup)));
        return group < 0 ? playerGroup : group;
    }
}
