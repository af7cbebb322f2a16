/*
 * Loads rows that pair an evolve level and a stage range with an aniform id, keeps them as an
 * array that Cfgs exposes directly, and returns the first row or id for a given evolve level.
 */
using UnityEngine;
using FileHelpers;

public class HighValueTargetCfg : IAsset
{
	[DelimitedRecord (",")]
	[IgnoreFirst]
	[IgnoreEmptyLines]
	public class HighValueTarget
	{
		public int evolveLevel;
		public int minStage;
		public int maxStage;
		public string aniformId;
	}

	public bool Load (string bundleName, string assetName)
	{
		TextAsset ta = ResourceMgr.Load (bundleName, assetName, typeof(TextAsset)) as TextAsset;
		if (ta == null)
			return false;

		FileHelperEngine engine = new FileHelperEngine (typeof(HighValueTarget));
		m_cfgs = engine.ReadString (ta.text) as HighValueTarget[];
		return true;
	}

	private HighValueTarget[] m_cfgs;

	public HighValueTarget[] Cfgs {
		get{ return m_cfgs; }
	}

	public HighValueTarget GetMatchedTarget (int evolveLevel)
	{
		// Returns the first row in file order whose evolveLevel matches; minStage and maxStage are
		// not checked here.
		foreach (HighValueTarget cfg in Cfgs) {
			if (cfg.evolveLevel == evolveLevel)
				return cfg;
		}
		return null;
	}

	public string GetMatchedAniformId (int evolveLevel)
	{
		// Needs a matching row, because when none exists GetMatchedTarget returns null and reading
		// aniformId throws a NullReferenceException.
		return GetMatchedTarget (evolveLevel).aniformId;
	}

}
