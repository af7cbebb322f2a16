/*
 * Reads achievement rows from a text asset with a FileHelpers engine. On success the parsed
 * AchievementPrototype array is kept for Getata. Load returns false and leaves the array untouched
 * when the asset is missing.
 */
using UnityEngine;
using FileHelpers;

public class AchievementCfg : IAsset
{
    private AchievementPrototype[] prototypes;

    public AchievementCfg()
    {
    }

    /// <summary>
    /// Loads the specified bundle and asset.
    /// </summary>
    /// <param name="bundleName">Bundle name.</param>
    /// <param name="assetName">Asset name.</param>
    public bool Load(string bundleName, string assetName)
    {
        // The 'as' cast also gives null when the asset is not a TextAsset, which takes the same
        // false path.
        TextAsset text = (ResourceMgr.Load(bundleName, assetName, typeof(TextAsset))) as TextAsset;
        if (text == null)
        {
            return false;
        }
        FileHelperEngine engine = new FileHelperEngine(typeof(AchievementPrototype));
        prototypes = engine.ReadString(text.text) as AchievementPrototype[];

        return true;
    }

    public AchievementPrototype[] Getata()
    {
        return prototypes;
    }
}
