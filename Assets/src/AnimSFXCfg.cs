/*
 * Loads rows that link animations to sounds from a comma-separated text asset and indexes them
 * both by file order and by animation name. Each ASEntry row becomes an ASPrototype, whose
 * constructor turns the semicolon-separated sound names and delays into lists of the same length.
 * When an animation name repeats, the later row is logged and dropped, so the list and the
 * dictionary hold the same prototypes.
 */
using UnityEngine;
using System.Collections.Generic;
using FileHelpers;

public class ASCfg : IAsset {
	private List<ASPrototype> m_prototypeList = new List<ASPrototype>();
	private Dictionary<string, ASPrototype> m_prototypeDict = new Dictionary<string, ASPrototype>();
	
	public bool Load(string bundleName, string assetName) {
		m_prototypeList.Clear();
		m_prototypeDict.Clear();
		
		TextAsset textAsset = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
		if(textAsset == null)
			return false;
		
		FileHelperEngine engine = new FileHelperEngine(typeof(ASEntry));
		ASEntry[] array = engine.ReadString(textAsset.text) as ASEntry[];
		foreach(ASEntry each in array) {
			ASPrototype newPrototype = new ASPrototype(each);
			string key = newPrototype.animationName;
			if(m_prototypeDict.ContainsKey(key)) {
				CLog.LogError(string.Format("{0}.csv has the same animation name: {1}", assetName, key));
			} else {
				m_prototypeDict[key] = newPrototype;
				m_prototypeList.Add(newPrototype);
			}
		}
		
		return true;
	}
	
	public int Count {
		get {
			return m_prototypeList.Count;
		}
	}
	
	/// <summary>
	/// The internal list is returned by reference, so any change a caller makes to it changes this
	/// table.
	/// </summary>
	public List<ASPrototype> GetAll() {
		return m_prototypeList;
	}
	
	public ASPrototype GetByIndex(int index) {
		if(index < 0 || index >= Count)
			return null;
		return m_prototypeList[index];
	}
	
	public ASPrototype GetByAnimationName(string animationName) {
		if(!m_prototypeDict.ContainsKey(animationName))
			return null;
		return m_prototypeDict[animationName];
	}
}

[DelimitedRecordAttribute(",")]
[IgnoreEmptyLinesAttribute]
[IgnoreFirstAttribute]
public class ASEntry {
	public string trigType;
	public string note;
	public string animationName;
	public string sfxNames;
	public string sfxDelays;
	/// <summary>
	/// An empty playType column is read as 0, which maps to PlayType.Sequence.
	/// </summary>
	[FieldNullValue(typeof(int), "0")]
	public int playType;
}

public class ASPrototype {
	public enum TrigType
	{
		Invalid = 0,
		AnimTrigSFX = 1,
		SFX = 2
	}

	public enum PlayType
	{
		Sequence = 0,
		Random = 1,
		Invalid = 2
	}
	
	public TrigType trigType;
	public string note;
	public string animationName;
	public List<string> sfxNames;
	public List<float> sfxDelays;
	public PlayType playType;
	
	public ASPrototype(ASEntry entry) {
		this.trigType = StringToEnum.StringToSFXTrigType(entry.trigType);
		this.note = entry.note;
		this.animationName = entry.animationName;
		this.sfxNames = ParseNames(entry.sfxNames);
		this.sfxDelays = ParseDelays(entry.sfxDelays, this.sfxNames.Count);
		// The int is cast straight to the enum with no range check.
		this.playType = (PlayType)entry.playType;
	}
	
	private static List<string> ParseNames(string s) {
		if(string.IsNullOrEmpty(s))
			return new List<string>();
		// Split keeps empty parts, so "a;;b" gives three names, one of them empty.
		string[] array = s.Split(';');
		List<string> list = new List<string>();
		list.AddRange(array);
		return list;
	}
	
	/// <summary>
	/// Always returns segCount delays, each starting at 0, then overwrites the first min(parts,
	/// segCount) of them from the string. For example, names "a;b;c" with delays "0.5" give [0.5,
	/// 0, 0], and delays "1;2;3" with two names give [1, 2].
	/// </summary>
	private static List<float> ParseDelays(string s, int segCount) {
		List<float> list = new List<float>();
		for(int i = 0; i < segCount; ++i)
			list.Add(0.0f);
		if(string.IsNullOrEmpty(s))
			return list;
		string[] array = s.Split(';');
		
		int min = Mathf.Min(array.Length, segCount);
		for(int i = 0; i < min; ++i)
			list[i] = float.Parse(array[i]);
		
		return list;
	}
}
