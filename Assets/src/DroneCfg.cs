/*
 * Loads the drone drop table from a CSV text asset into DropPrototype objects and picks one at
 * random when a drone bursts. GetRandomDropPrototype first filters the table against live game
 * state (stage, video ad readiness, enemy kind, special status), then draws one of the remaining
 * rows using each row's chance as its weight. Load must run before either lookup, or both see an
 * empty table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;

public class DroneCfg : IAsset {
	
	List<DropPrototype> m_drops = new List<DropPrototype>();

	/// <summary>
	/// FileHelpers maps each comma-separated line to these fields in declaration order, skipping
	/// blank lines and treating the first line as a header.
	/// </summary>
	[DelimitedRecord(",")]
	[IgnoreEmptyLines()]
	[IgnoreFirst()]
	public class DroneEntry {
		public string dropType;
		public int specialIndex;
		public int effectValue;
		public int minStage;
		public int chance;
		public int adType;//0:Interstitial 1:Video
        public string descKey;
        public string interstitialDescKey;
        public string videoDescKey;
        public string note;
	}
	
	public bool Load (string bundleName, string assetName) {
		// Cleared first so a reload replaces the table, and a failed load leaves it empty rather
		// than stale.
		m_drops.Clear();
		
		TextAsset textAsset = (ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset);
		if(textAsset == null) return false;
		
		#region load config
		FileHelperEngine engine = new FileHelperEngine (typeof(DroneEntry)) ;
		DroneEntry[] parseData=engine.ReadString(textAsset.text) as DroneEntry[];
		
		foreach (DroneEntry entry in parseData){
			DropPrototype dropProto = new DropPrototype(entry);
			m_drops.Add(dropProto);
		}
		#endregion
		
		return true;
	}

	public DropPrototype GetRandomDropPrototype() {
		List<DropPrototype> valids = ChooseValidDropPrototypes();

		List<int> weights = new List<int>();
		foreach (DropPrototype drop in valids) {
			weights.Add(drop.chance);
		}

		// The weights line up with valids by index, so the returned index selects from the same
		// filtered list.
		int index = RandomUtil.RandomByWeight(weights);

		// An index outside the filtered list gives null instead of an exception, so callers must
		// handle null.
		if (index < 0 || index >= valids.Count) return null;
		return valids[index];
	}

	private List<DropPrototype> ChooseValidDropPrototypes() {
		List<DropPrototype> valids = new List<DropPrototype>();

		int currentStage = PlayerDataMgr.Instance.currentStage;
		bool videoADReady = ADModule.Instance.VideoADMgr.IsADReady();
		AniformType enemyType = FightMgr.Instance.enemy.aniformType;

		AniformSpecialMgr specialMgr = AniformSpecialModule.Instance.SpecialMgr;
		DroneSpecialMgr droneSpecialMgr = AniformSpecialModule.Instance.DroneSpecialMgr;

		foreach (DropPrototype drop in m_drops) {
			// A row is skipped below its minimum stage; for example, a row with minStage 10 is
			// offered from stage 10 on.
			if (currentStage < drop.minStage) continue;

			// Video-ad rows need a loaded video ad and are withheld against boss and champion
			// enemies.
			if (drop.adType == 1 && (!videoADReady ||
			                         enemyType == AniformType.EnemyBoss || 
			                         enemyType == AniformType.EnemyChampion)) continue; /*Video AD*/

			if (drop.type == DroneDropType.Special) {
				if (FightMgr.IsFriendAssisting()) continue; // Can't drop special in Faction War

				AniformSpecial special = specialMgr.GetByIndex(drop.specialIndex);

				if (special == null) continue;
				// A special is offered only if it is unlocked and not already running.
				if (!special.IsUnlocked() ||
					special.GetState() == AniformSpecial.State.Active) continue;

				AniformSpecial.EffectType type = special.GetEffectType();
				//Can't appear auto-clicker specials
				if (type == AniformSpecial.EffectType.ConstantDamage) {
					if (TouchMachine.IsWorking) continue;
				} else if (type == AniformSpecial.EffectType.TapGold) {
					if (GameEffect.isTapGolding) continue;
				}
				
				DroneSpecial droneSpecial = droneSpecialMgr.GetById(special.SpecialId);
				if (droneSpecial != null) continue;//Avoid repetitive.
			}

			valids.Add(drop);
		}

		return valids;
	}

	/// <summary>
	/// Returns the first special row with this index, or null when none matches.
	/// </summary>
	public DropPrototype GetSpecialByIndex(int index) {
		foreach (DropPrototype drop in m_drops) {
			if (drop.type == DroneDropType.Special && drop.specialIndex == index) {
				return drop;
			}
		}
		return null;
	}
}
