/*
 * Loads aniform rows from a CSV text asset into prototypes and answers lookups on them. Load reads
 * the asset through ResourceMgr, parses it with FileHelpers into AniformEntry records, wraps each
 * one in an AniformPrototype and files it twice: once by monsterId and once in a list per
 * monsterIndex. The id map serves single lookups, Find, Cfgs and the counts, while the index map
 * serves only the next-evolution search. Every query reads maps that Load fills, so Load must run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FileHelpers;


public class AniformCfg : IAsset
{

	public class AniformPrototype
	{
		public string monsterId;
		public int monsterIndex;
		public int evolveLevel;
		public string monsterName;
		public int skin;
		public int element;
		public int monsterClass;
		public float criticalHitChance;
		public float criticalHitDamage;
		public string icon;
		public WeaponType weapon;
		public PhysicalMaterial material;
		public int rarity;
		public int tapDamageBonus;
		public int allDamageBonus;
		public int creditDropFromHighValueOpponent;
		public int creditDropFromRegularOpponent;

		public AniformPrototype (AniformEntry entry)
		{
			this.monsterId = entry.monsterId;
			this.monsterIndex = entry.monsterIndex;
			this.evolveLevel = entry.evolveLevel;
			this.monsterName = entry.monsterName;
			this.skin = entry.skin;
			this.element = entry.element;
			this.monsterClass = entry.monsterClass;
			this.criticalHitChance = entry.criticalHitChance;
			this.criticalHitDamage = entry.criticalHitDamage;
			this.icon = entry.icon;
			// Weapon and material arrive as text in the row and are mapped through StringToEnum;
			// every other field is copied unchanged.
			this.weapon = StringToEnum.StringToWeaponType (entry.weapon);
			this.material = StringToEnum.StringToPhysicalMaterial (entry.material);
			this.rarity = entry.rarity;
			this.tapDamageBonus = entry.tapDamageBonus;
			this.allDamageBonus = entry.allDamageBonus;
			this.creditDropFromHighValueOpponent = entry.creditDropFromHighValueOpponent;
			this.creditDropFromRegularOpponent = entry.creditDropFromRegularOpponent;
		}

		public string GetMonsterModelPath ()
		{
			// Both numbers are padded to two digits by the "00" format, so name Foo, evolveLevel 2
			// and skin 1 give Foo/Foo_02_01; a value of 100 or more prints with three digits.
			return monsterName + "/" + monsterName + "_" + evolveLevel.ToString ("00") + "_" + skin.ToString ("00");
		}

		public string GetMonsterAbilityPath ()
		{
			return "Abilities/" + monsterName + "/ability_cfg";
		}

		public string MonsterName {
			get { 
				return Localization.Get ("MonsterName_" + monsterIndex.ToString ());
			}
		}

		public string MonsterType {
			get {
				return Localization.Get ("Aniform_Type_Index_" + monsterIndex);
			}
		}

		public string MonsterSpecial {
			get {
				return Localization.Get ("Aniform_Species_Index_" + monsterIndex);
			}
		}

		public string Rarity {
			get {
				return Localization.Get ("Aniform_Rarity_" + rarity);
			}
		}

		public string ElemetIcon {
			get {
				// The element number follows a fixed 0, so element 3 gives icon_element_03 and
				// element 12 gives icon_element_012.
				return "icon_element_0" + element;
			}
		}

		public string ElemetDesc {
			get { 
				return Localization.Get ("Aniform_Elemental_" + element);
			}
		}

		public ElementType GetElement ()
		{
			// Plain cast with no range check, so a number that matches no ElementType member still
			// comes back as that number.
			return (ElementType)element;
		}

	}

	// key monsterid
	private Dictionary<string,AniformPrototype> aniformIDDic = new Dictionary<string, AniformPrototype> ();
	/// <summary>
	/// Groups every parsed row by monsterIndex, so rows that repeat a monsterId still appear here
	/// even when the id map keeps only the first of them.
	/// </summary>
	private Dictionary<int, List<AniformPrototype>> aniformIndexDic = new  Dictionary<int, List<AniformPrototype>> ();

	public bool Load (string bundleName, string assetName)
	{
		TextAsset ta = ResourceMgr.Load (bundleName, assetName, typeof(TextAsset)) as TextAsset;
		if (ta == null)
			return false;

		aniformIDDic.Clear ();
		FileHelperEngine engine = new FileHelperEngine (typeof(AniformEntry));
		AniformEntry[] entries = engine.ReadString (ta.text) as AniformEntry[];
		for (int i = 0; i < entries.Length; i++) {
			AniformPrototype proto = new AniformPrototype (entries [i]);
			if (!aniformIDDic.ContainsKey (proto.monsterId))
				aniformIDDic.Add (proto.monsterId, proto);
			if (aniformIndexDic.ContainsKey (proto.monsterIndex)) {
				aniformIndexDic [proto.monsterIndex].Add (proto);
			} else {
				List<AniformPrototype> protos = new  List<AniformPrototype> ();
				protos.Add (proto);
				aniformIndexDic.Add (proto.monsterIndex, protos);
			}
				
		}
		return true; 

	}



	/// <summary>
	/// Holds -1 until Count first runs, then keeps the computed total for later reads.
	/// </summary>
	private int m_aniformCount = -1;

	public List<AniformPrototype> Cfgs {
		get{ 
			// Builds a fresh list on each call, so callers can change it without touching the map;
			// its order follows dictionary enumeration.
			return new List<AniformPrototype> (aniformIDDic.Values);
		}
	}

	public int Count {
		get { 
			if (m_aniformCount >= 0)
				return m_aniformCount; 

			m_aniformCount = GetAniformCount (Cfgs);
			return m_aniformCount;
		}
	}

	public AniformPrototype GetMonsterCfg (string monsterId)
	{
		if (aniformIDDic.ContainsKey (monsterId))
			return aniformIDDic [monsterId];
		return null;
	}

	public int GetEvolveLevelById (string monsterId)
	{
		AniformPrototype p = GetMonsterCfg (monsterId);
		if (p == null) {
			// A missing id is logged and yields 0 rather than null.
			CLog.Log ("not find aniform Id = " + monsterId);
			return 0;
		}
		return p.evolveLevel;
	}

	public AniformPrototype Find (string monsterName, int evolveLevel, int skin)
	{
		// Linear scan of the id map that returns the first match in enumeration order; rows
		// dropped as duplicate ids are never found.
		foreach (KeyValuePair<string, AniformPrototype> pair in aniformIDDic) {
			AniformPrototype p = pair.Value;
			if (p.evolveLevel == evolveLevel && p.skin == skin && p.monsterName.Equals (monsterName))
				return p;
		}

		return null;
	}

	public int GetAniformCount (List<string> aniformIds)
	{
		if (aniformIds == null || aniformIds.Count == 0)
			return 0;

		List<AniformPrototype> aniformPrototypes = new List<AniformPrototype> ();
		foreach (string id in aniformIds) {
			AniformPrototype prototype = GetMonsterCfg (id);
			// Unknown ids add null here, which the prototype overload skips, so they add nothing
			// to the count.
			aniformPrototypes.Add (prototype);
		}
		return GetAniformCount (aniformPrototypes);
	}

	public int GetAniformCount (List<AniformPrototype> aniformPrototypes)
	{
		if (aniformPrototypes == null || aniformPrototypes.Count == 0)
			return 0;

		// Counts distinct (monsterIndex, skin) pairs: prototypes are grouped by index and then by
		// skin, and only the number of skin keys per index is summed. For example, index 5 skin 0
		// at levels 1 and 2, index 5 skin 1 and index 7 skin 0 give 2 + 1 = 3.
		var dic = new Dictionary <int, Dictionary <int, List<AniformPrototype>>> ();
		foreach (AniformPrototype prototype in aniformPrototypes) {
			if (prototype == null)
				continue;

			if (dic.ContainsKey (prototype.monsterIndex)) {
				if (dic [prototype.monsterIndex].ContainsKey (prototype.skin)) {
					dic [prototype.monsterIndex] [prototype.skin].Add (prototype);
				} else {
					List<AniformPrototype> protos = new List<AniformPrototype> ();
					protos.Add (prototype);
					dic [prototype.monsterIndex].Add (prototype.skin, protos);
				}
			} else {
				Dictionary <int, List<AniformPrototype>> skinDic = new Dictionary <int, List<AniformPrototype>> ();
				List<AniformPrototype> protos = new  List<AniformPrototype> ();
				protos.Add (prototype);
				skinDic.Add (prototype.skin, protos);
				dic.Add (prototype.monsterIndex, skinDic);
			}

		}
		int count = 0;
		foreach (KeyValuePair <int, Dictionary <int, List<AniformPrototype>>> pair in dic) {
			count += pair.Value.Keys.Count;
		}
		return count;
	}



	public AniformPrototype GetNextEvolveaniformId (string id)
	{
		AniformPrototype prototype = GetMonsterCfg (id);
		if (prototype == null) {
			CLog.Log ("not find aniform Id = " + id);
			return null;
		}

		if (!aniformIndexDic.ContainsKey (prototype.monsterIndex))
			return null;
		
		List<AniformPrototype> list = aniformIndexDic [prototype.monsterIndex];
		// Looks for the same skin one evolve level higher, so level 2 skin 1 leads to level 3 skin
		// 1; at the last level no entry matches and null is returned.
		int next = prototype.evolveLevel + 1;
		foreach (var proto in list) {
			if (proto.evolveLevel == next && proto.skin == prototype.skin)
				return proto;
		}

		return null;
	}

}
