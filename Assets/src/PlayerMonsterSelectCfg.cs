/*
 * Loads CSV rows from a TextAsset with FileHelpers, skipping the header line and blank lines. It
 * then answers two queries: a per-monster currency value, and a weighted random monster pick
 * within a player group. Load must succeed first, since both queries read m_cfgs.
 */
using System.Collections.Generic;
using FileHelpers;
using UnityEngine;


public class PlayerMonsterSelectCfg : IAsset {

    /// <summary>
    /// Field order is column order: playerGroup, monsterId, chance, ReturnSoftCurrency.
    /// </summary>
    [DelimitedRecord(",")]
    [IgnoreFirst]
    [IgnoreEmptyLines]
    public class PlayerMonsterSelect {
        public int playerGroup;
        public string monsterId;
        public int chance;
        public double ReturnSoftCurrency;
    }

    private PlayerMonsterSelect[] m_cfgs;

    public PlayerMonsterSelectCfg() {
    }

    public bool Load(string bundleName, string assetName) {
        TextAsset txtAsset = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        // On a missing asset, returns false and leaves m_cfgs as it was.
        if (txtAsset == null)
            return false;

        FileHelperEngine engine = new FileHelperEngine(typeof(PlayerMonsterSelect));
        m_cfgs = engine.ReadString(txtAsset.text) as PlayerMonsterSelect[];
        return true;
    }

    public PlayerMonsterSelect[] Cfgs {
        get { return m_cfgs; }
    }

    public double ReturnSoftCurrency(string monsterId) {
        // The first matching row wins; with no match, the result is 0.
        foreach (PlayerMonsterSelect cfg in m_cfgs) {
            if (cfg.monsterId == monsterId)
                return cfg.ReturnSoftCurrency;
        }
        return 0f;
    }

    public string SelectMonsters(int playerGroup) {
        List<PlayerMonsterSelect> items = new List<PlayerMonsterSelect>();

        int totalChance = 0;
        foreach (PlayerMonsterSelect cfg in m_cfgs) {
            if (cfg.playerGroup == playerGroup) {
                items.Add(cfg);
                totalChance += cfg.chance;
            }
        }

        // Assumes GetRandomInt excludes its upper bound. With no rows in the group, totalChance is 0 and
        // no item can match.
        int r = RandomUtil.GetRandomInt(0, totalChance);
        int chance = 0;
        // For example, chances 10, 30 and 60 give a total of 100, and r = 25: the running sum 10
        // is not above 25, but 40 is, so the second row is picked. Each row's odds are
        // chance/total.
        foreach (PlayerMonsterSelect item in items) {
            chance += item.chance;
            if (chance > r) {
                return item.monsterId;
            }
        }

        // Reached when the group has no rows.
        return null;
    }
}
