/*
 * For every row of a loaded AniformFXCfg, loads the row's skeleton, effect prefab config and
 * animation-FX table, and registers each with its manager under the row's aniformIndex. The three
 * columns are handled independently. An empty name is skipped silently, and a name that fails to
 * load is logged and skipped, so one bad column does not block the others or later rows.
 */
using UnityEngine;

public class FXLoader : ITask {
	private float m_loadingProgress;

	public FXLoader() { }

	public string Description {
		get { return "Loading FX..."; }
	}

	public float Progress {
		get { return m_loadingProgress; }
	}

	/// <summary>
	/// The cfg must already be loaded: a new AniformFXCfg has a Count of zero, so nothing would be
	/// registered.
	/// </summary>
	public static void LoadFX(AniformFXCfg cfg) {
		for (int i = 0; i < cfg.Count; i++) {
			var prototype = cfg.GetByIndex(i);

			if (!string.IsNullOrEmpty(prototype.skeletonAsset)) {
				SkeletonData skeletonData = SkeletonDataMgr.Load("Resources", prototype.skeletonAsset);
				if (skeletonData != null) {
					SkeletonDataMgr.Instance.Add(prototype.aniformIndex, skeletonData);
				}
				else {
					CLog.LogError(string.Format("Can't find {0}.asset", prototype.skeletonAsset));
				}
			}

			if (!string.IsNullOrEmpty(prototype.fxPrefab)) {
				EffectDataCfg fxCfg = EffectDataCfgMgr.Load("Resources", prototype.fxPrefab);
				if (fxCfg != null) {
					EffectDataCfgMgr.Instance.Add(prototype.aniformIndex, fxCfg);
				}
				else {
					CLog.LogError(string.Format("Can't find {0}.prefab", prototype.fxPrefab));
				}
			}

			if (!string.IsNullOrEmpty(prototype.afCfg)) {
				AFCfg afCfg = AFCfgMgr.Load("Resources", prototype.afCfg);
				if (afCfg != null) {
					AFCfgMgr.Instance.Add(prototype.aniformIndex, afCfg);
				}
				else {
					CLog.LogError(string.Format("Can't find {0}.csv", prototype.afCfg));
				}
			}
		}
	}
}
