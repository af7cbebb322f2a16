/// <summary>
/// The module of the lottery scene: where the prestige window, UILottery and the effects find
/// LotteryMgr.
/// </summary>
public class LotteryModule : GameModule
{
    static LotteryModule s_instance;
    public static LotteryModule Instance { get { return s_instance; } }

    public LotteryMgr lotteryMgr;

    void Awake()
    {
        s_instance = this;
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
