/// <summary>
/// The module of the lottery scene: where the prestige window, UILottery and the effects find
/// LotteryMgr.
/// </summary>
public class LotteryModule : GameModule
{
    public static LotteryModule Instance { get; private set; }

    public LotteryMgr lotteryMgr;

    void Awake()
    {
        Instance = this;
        ModuleMgr.Instance.Register(this);
    }

    // The scene holds nothing to load: its model is loaded for each roll.
    public override void OnLoad()
    {
    }

    public override void OnRelease()
    {
    }
}
