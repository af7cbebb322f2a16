// Placeholder until issue 8: the module that owns the lottery scene.

public class LotteryModule : GameModule
{
    public static LotteryModule Instance { get; private set; }

    public LotteryMgr lotteryMgr;

    public override void OnLoad()
    {
        throw new System.NotImplementedException();
    }

    public override void OnRelease()
    {
        throw new System.NotImplementedException();
    }
}
