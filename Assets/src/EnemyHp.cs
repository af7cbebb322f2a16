/*
 * Loads enemy HP multipliers from a comma-separated text asset, skipping the header row and empty
 * lines, and looks up a stage's multiplier by enemy kind. Each row covers an inclusive stage
 * range, and bosses also pick one of four columns by the stage's place in a five-stage cycle.
 */
using UnityEngine;
using FileHelpers;


//enemyHp config
[IgnoreEmptyLines]
[DelimitedRecord(",")]
[IgnoreFirst]
public class EnemyHpEntry
{
    public int stageFrom;
    public int stageTo;

    public float BossHpMuti;
    public float BossHpMuti2;
    public float BossHpMuti3;
    public float BossHpMuti4;
    public float ChampionHpMuti;
    public float OpponentHpMuti;
}
#region primary cfg

public class EnemyHpCfg : IAsset
{
    EnemyHpEntry[] m_cfgs;

    /// <summary>
    /// Returns false only when the asset can't be loaded; lookups iterate m_cfgs, so a successful
    /// Load must come first.
    /// </summary>
    public bool Load(string bundleName, string assetName)
    {
        TextAsset asset = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            return false;
        }
        FileHelperEngine engine = new FileHelperEngine(typeof(EnemyHpEntry));
        m_cfgs = engine.ReadString(asset.text) as EnemyHpEntry[];
        return true;
    }

    public EnemyHpEntry[] Cfgs { get { return m_cfgs; } }

    public float GetAniformHpMuti(int stage, AniformType t)
    {
        // The first row whose range contains the stage wins; no matching row, or an enemy kind not
        // handled below, gives 0.
        foreach (var item in m_cfgs)
        {
            if (item.stageFrom <= stage && item.stageTo >= stage)
            {
                switch (t)
                {
                    case AniformType.EnemyBoss:
                        return GetBossHpMuti(stage, item);                    
                    case AniformType.EnemyChampion:
                        return item.ChampionHpMuti;
                    case AniformType.EnemyCommon:
                        return item.OpponentHpMuti;
                }
            }
        }
        return 0;
    }
    float GetBossHpMuti(int stage , EnemyHpEntry cfg)
    {
        // Stage 7 gives 7 % 5 = 2, so BossHpMuti2; stages that are multiples of 5 give 0.
        switch (stage%5)
        {
            case 1:
                return cfg.BossHpMuti;
            case 2:
                return cfg.BossHpMuti2;
            case 3:
                return cfg.BossHpMuti3;
            case 4:
                return cfg.BossHpMuti4;
            default:
                return 0;
        }
    }
}

#endregion
