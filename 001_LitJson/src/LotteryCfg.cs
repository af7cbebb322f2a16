// Placeholder until issue 8: the lottery_cfg table and the draw of a player group.

public class LotteryCfg : IAsset
{
    public bool Load(string bundleName, string assetName)
    {
        throw new System.NotImplementedException();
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
