/*
 * Defines a two-column leaderboard row (id, trigger) and a loader for it. The loader reads a text
 * asset with FileHelpers and keeps the parsed rows for Getata. Load returns false, leaving the
 * rows unchanged, when the asset is missing or is not a TextAsset.
 */
using UnityEngine;
using FileHelpers;

[IgnoreEmptyLines]
[IgnoreFirst]
[DelimitedRecord(",")]
public class LeaderBoardPrototype
{
    /// <summary>
    /// Empty-string defaults keep unset columns non-null.
    /// </summary>
    public string id = string.Empty;
    public string trigger = string.Empty;
}

public class LeaderBoardCfg : IAsset
{
    private LeaderBoardPrototype[] prototypes;

    public LeaderBoardCfg()
    {
    }
    /// <summary>
    /// Loads the specified bundle and asset.
    /// </summary>
    /// <param name="bundleName">Bundle name.</param>
    /// <param name="assetName">Asset name.</param>
    public bool Load(string bundleName, string assetName)
    {
        // A non-TextAsset result also becomes null here and returns false.
        TextAsset text = (ResourceMgr.Load(bundleName, assetName, typeof(TextAsset))) as TextAsset;
        if (text == null)
        {
            return false;
        }
        FileHelperEngine engine = new FileHelperEngine(typeof(LeaderBoardPrototype));
        prototypes = engine.ReadString(text.text) as LeaderBoardPrototype[];

        return true;
    }

    public LeaderBoardPrototype[] Getata()
    {
        return prototypes;
    }
}
