/*
 * Reads a comma-separated text asset into a list of AniformSFXPrototype objects that callers read
 * by position. Load clears the list and parses every row into an AniformSFXEntry, skipping the
 * header line and blank lines. It copies each entry into a prototype in file order, and Count and
 * GetByIndex then read that list.
 */
using UnityEngine;
using FileHelpers;
using System.Collections.Generic;

public class AniformSFXCfg : IAsset {
    private List<AniformSFXPrototype> m_prototypeList = new List<AniformSFXPrototype>();

	public bool Load(string bundleName, string assetName) {
		// Clearing first makes a second Load replace the list rather than append to it, and a
		// missing asset leaves the list empty.
		m_prototypeList.Clear();
		
		TextAsset textAsset = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
        if (textAsset == null)
            return false;
        
        FileHelperEngine engine = new FileHelperEngine(typeof(AniformSFXEntry));
        AniformSFXEntry[] entries = engine.ReadString(textAsset.text) as AniformSFXEntry[];
        // FileHelpers fills the entry fields in their declared order, so the CSV columns must
        // follow that order.
        foreach (AniformSFXEntry entry in entries)
        {
            AniformSFXPrototype proto = new AniformSFXPrototype(entry);
            m_prototypeList.Add(proto);
        }
		
		return true;
	}
	
	public int Count {
		get {
			return m_prototypeList.Count;
		}
	}
	
	public AniformSFXPrototype GetByIndex(int index) {
		// A negative or too-large index returns null instead of throwing.
		if(index < 0 || index >= Count)
			return null;
		return m_prototypeList[index];
	}
}

[DelimitedRecordAttribute(",")]
[IgnoreFirstAttribute]
[IgnoreEmptyLinesAttribute]
public class AniformSFXEntry
{
    public string note;
    public int aniformIndex;
    public string sfxPrefab;
    public string asCfg;
}

public class AniformSFXPrototype
{
    public string note;
    public int aniformIndex;
    public string sfxPrefab;
    public string asCfg;

    public AniformSFXPrototype(AniformSFXEntry entry)
    {
        this.note = entry.note;
        this.aniformIndex = entry.aniformIndex;
        this.sfxPrefab = entry.sfxPrefab;
        this.asCfg = entry.asCfg;
    }
}
