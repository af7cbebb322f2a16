/*
 * Reads a comma-separated table of per-aniform asset names into a list and serves the rows by
 * position. Load clears the list first, so a later call replaces the earlier rows instead of
 * adding to them. FileHelpers parses each row into an AniformFXEntry, and each entry is then
 * copied into an AniformFXPrototype.
 */
using System;
using System.Collections.Generic;
using FileHelpers;
using UnityEngine;

/// <summary>
/// FileHelpers fills these public fields from the columns in declaration order. The first line (a
/// header) and any blank lines are skipped.
/// </summary>
[DelimitedRecord(",")]
[IgnoreFirst]
[IgnoreEmptyLines]
public class AniformFXEntry {
	public string note;
	public int aniformIndex;

	public string skeletonAsset;

	public string fxPrefab;
	public string afCfg;

	public AniformFXEntry() { }
}

public class AniformFXPrototype {
	public string note;
	public int aniformIndex;
	public string skeletonAsset;
	public string fxPrefab;
	public string afCfg;

	public AniformFXPrototype(AniformFXEntry entry) {
		this.note = entry.note;
		this.aniformIndex = entry.aniformIndex;
		this.skeletonAsset = entry.skeletonAsset;
		this.fxPrefab = entry.fxPrefab;
		this.afCfg = entry.afCfg;
	}
}

public class AniformFXCfg : IAsset {
	private List<AniformFXPrototype> m_prototypeList = new List<AniformFXPrototype>();

	public AniformFXCfg() { }

	public bool Load(string bundleName, string assetName) {
		m_prototypeList.Clear();

		TextAsset textAsset = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
		// When the asset is missing, Load returns false and the list stays empty, because it was
		// already cleared.
		if (textAsset == null) { return false; }

		FileHelperEngine engine = new FileHelperEngine(typeof(AniformFXEntry));
		AniformFXEntry[] entryArray = engine.ReadString(textAsset.text) as AniformFXEntry[];

		foreach (AniformFXEntry entry in entryArray) {
			AniformFXPrototype prototype = new AniformFXPrototype(entry);
			m_prototypeList.Add(prototype);
		}

		return true;
	}

	public int Count {
		get { return m_prototypeList.Count; }
	}

	public AniformFXPrototype GetByIndex(int index) {
		// A negative or out-of-range index, including any index on an empty list, returns null
		// instead of throwing.
		if (index < 0 || index >= this.Count) { return null; }
		return m_prototypeList[index];
	}
}
