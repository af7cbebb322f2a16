// Placeholder until issue 13: the loading screen's black transition.

public class LoadingAnimMgr
{
    public static LoadingAnimMgr Instance { get; private set; }

    public void startLoadingBlackAnim()
    {
        throw new System.NotImplementedException();
    }
}
