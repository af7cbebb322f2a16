/*
 * Loads comma-separated sequence rows and picks one at random, weighted by chance, among the rows
 * whose geneticCount equals the player's unlocked genetic count. lastSequenceKey is kept between
 * calls, so each pick can avoid the previous animation entrance.
 */
using System.Collections.Generic;
using UnityEngine;
using FileHelpers;
using System;

public class SequenceCfg : IAsset
{
	private Sequence[] m_cfgs;

	public string lastSequenceKey;

	public bool Load(string bundleName, string assetName)
	{
		TextAsset text = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;

		if (text == null)
		{
			return false;
		}
		FileHelperEngine engine = new FileHelperEngine( typeof(Sequence) );
		// IgnoreFirst skips the header row, and the columns map to the Sequence fields in their
		// declared order.
		m_cfgs = engine.ReadString( text.text ) as Sequence[];

		return true;
	}

	public Sequence[] Cfgs
	{
		get
		{
			return m_cfgs;
		}
	}

	public List<Sequence> GetSequences(int geneticUnlockCount)
	{
		List<Sequence> sequences = new List<Sequence>();
		foreach (var sequence in Cfgs)
		{
			if (sequence.geneticCount == geneticUnlockCount)
			{
				sequences.Add(sequence);
			}
		}
		return sequences;
	}

    public Sequence RandomSequence(int playerGeneticUnlockedCount)
    {
        List<Sequence> sequences = GetSequences(playerGeneticUnlockedCount);
        if (sequences == null || sequences.Count <= 0)
        {
            return null;
        }

        int totalChance = 0;
        foreach (var sequence in sequences)
        {
            totalChance += sequence.chance;
        }

        Sequence selectSeq = null;
        // Rerolls until the pick differs from the previous entrance, as long as a different
        // entrance with a non-zero chance exists.
        do
        {
            // Weighted pick over cumulative chances: with chances 3 and 1, a hit of 0 to 2 selects
            // the first row and a hit of 3 the second.
            int hitNumber = RandomUtil.GetRandomInt(0, totalChance);

            int comulativeNumber = 0;

            foreach (var sequence in sequences)
            {
                comulativeNumber += sequence.chance;
                if (comulativeNumber > hitNumber)
                {
                    selectSeq = sequence;
                    break;
                }
            }

            // No row is selected when no cumulative sum exceeds the hit, as with a total chance of
            // 0.
            if(selectSeq == null)
            {
                break;
            }
        }
        while (lastSequenceKey == selectSeq.animationEntrance
               && sequences.Exists(s => s.chance > 0 && s.animationEntrance != lastSequenceKey));

        lastSequenceKey = selectSeq.animationEntrance;
        return selectSeq;
    }

    public Sequence RandomSequence()
    {
        var geneticCount = PlayerDataMgr.Instance.GeneticUnlockCount;
        return RandomSequence(geneticCount);
    }

    [DelimitedRecord(",")]
    [IgnoreFirst]
    [IgnoreEmptyLines()]
    public class Sequence
	{
		public int geneticCount;
		public string abilities;
		public string animationEntrance;
		public float animationCrossFadeTime;
		public int chance;
	}
}
