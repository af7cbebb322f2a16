// Placeholder until issue 12: the skeleton assets loaded by the FX table, by aniform index.

public class SkeletonDataMgr
{
    public static SkeletonDataMgr Instance { get; private set; }

    public static SkeletonData Load(string bundleName, string assetName)
    {
        throw new System.NotImplementedException();
    }

    public void Add(int aniformIndex, SkeletonData skeletonData)
    {
        throw new System.NotImplementedException();
    }

    public SkeletonData Get(int aniformIndex)
    {
        throw new System.NotImplementedException();
    }
}
