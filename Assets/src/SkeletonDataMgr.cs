using System.Collections.Generic;
using FileHelpers;
using UnityEngine;

/// <summary>
/// The skeletons named by the FX table, by aniform index.
/// </summary>
public class SkeletonDataMgr
{
    private static SkeletonDataMgr s_instance = new SkeletonDataMgr();

    private Dictionary<int, SkeletonData> m_skeletons = new Dictionary<int, SkeletonData>();

    public static SkeletonDataMgr Instance
    {
        get { return s_instance; }
    }

    public int Count
    {
        get { return m_skeletons.Count; }
    }

    /// <summary>
    /// Builds the skeleton from its table (anchor, bone); null when the table is missing.
    /// </summary>
    public static SkeletonData Load(string bundleName, string assetName)
    {
        TextAsset text = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (text == null)
        {
            return null;
        }

        FileHelperEngine engine = new FileHelperEngine(typeof(SkeletonData.Anchor));
        SkeletonData skeletonData = ScriptableObject.CreateInstance<SkeletonData>();
        skeletonData.name = assetName;
        skeletonData.anchors = engine.ReadString(text.text) as SkeletonData.Anchor[];
        skeletonData.Init();

        return skeletonData;
    }

    public void Add(int aniformIndex, SkeletonData skeletonData)
    {
        m_skeletons[aniformIndex] = skeletonData;
    }

    /// <summary>
    /// Null for an aniform with no skeleton: such an aniform plays no effect of its own.
    /// </summary>
    public SkeletonData Get(int aniformIndex)
    {
        SkeletonData skeletonData;
        m_skeletons.TryGetValue(aniformIndex, out skeletonData);
        return skeletonData;
    }
}
