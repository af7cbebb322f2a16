/*
 * Loads the mission CSV text asset, parses each row into a MissionEntry with FileHelpers and
 * builds a MissionPrototype from it. Prototypes are indexed both by id and in file order, and both
 * lookups return null when nothing matches.
 */
using FileHelpers;
using System.Collections.Generic;

public class MissionCfg : IAsset
{
	Dictionary<int, MissionPrototype> m_missionDict = new Dictionary<int, MissionPrototype>();
	List<MissionPrototype> m_missionList = new List<MissionPrototype>();
	
	public MissionCfg()
	{}

	public bool Load(string bundleName, string assetName){
		// Clearing first makes a reload replace the previous tables instead of adding to them.
		m_missionDict.Clear();
		m_missionList.Clear();

		//load raw file
		var asset = ResourceMgr.Load(bundleName, assetName, typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
		if (asset == null){
			// If the asset is missing, the tables are left empty and the method reports failure.
			return false;
		}
		
		//Parse 
		FileHelperEngine engine = new FileHelperEngine(typeof(MissionEntry));
		MissionEntry[] res = engine.ReadString(asset.text) as MissionEntry[];

		foreach (var m in res){
			//Build Prototype
			MissionPrototype p = new MissionPrototype(m);

			//Check key
			int key = p.missionId;
			// The first row with an id wins; later duplicates are logged and skipped, so the list
			// and the dictionary stay the same size.
			if (m_missionDict.ContainsKey(key)){
				CLog.LogWarning(string.Format("Exist same key in {0}.csv. mission id: {1}", assetName, key));
			}
			else{
				m_missionDict.Add(key, p);
				m_missionList.Add(p);
			}
		}
		return true;
	}
	
	public int Count{
		get{ return m_missionDict.Count;}
	}
	
	public MissionPrototype GetById(int missionId){
		if (m_missionDict.ContainsKey(missionId) == false){
			return null;
		}
		return m_missionDict[missionId];
	}

	public MissionPrototype GetByIndex(int index){
		// Count comes from the dictionary, which matches the list length because entries are
		// always added to both together.
		if ((index < 0) || (index >= Count)){
			return null;
		}
		return m_missionList[index];
	}
}
