/*
 * Turns an aniform's animation name into effect instances. The AF config for the pair
 * (aniformIndex, animationName) lists effect names and a delay for each. Each name is resolved
 * through FXDNS, its effect data is looked up, and the effect is either queued on EffectMgr as a
 * create event attached to an aniform object or spawned at once in world space. Stopping also goes
 * through EffectMgr, either as queued delete events per id or by clearing a whole scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayEffect {
	public PlayEffect() { }


	/// <summary>
	/// Returns the id EffectMgr assigns to the queued create event. StopFX later wraps this id in a
	/// delete event.
	/// </summary>
	public static long CreateFX(GameObject obj, SkeletonData skeletonData, EffectData effectData, EffectPlayData playData, float delay) {
		EffectEvent ee = EffectEvent.EventCreateFX(obj, skeletonData, effectData, playData, delay);

		long id = EffectMgr.Instance.AddEvent(ee);

		return id;
	}


	/// <summary>
	/// Skips the event queue: the id is assigned and the effect spawned right away, with no owner
	/// object, no skeleton and zero delay.
	/// </summary>
	private static Effect CreateWorldFX(EffectData effectData, EffectPlayData playData) {
		EffectEvent ee = EffectEvent.EventCreateFX(null, null, effectData, playData, 0f);

		EffectMgr efm = EffectMgr.Instance;
		efm.AutoIncreaseId(ee);

		Effect fx = efm.SpawnFX(ee);

		return fx;
	}


	/// <summary>
	/// Looks only at preset entries stored under index -1. fxDelays is indexed alongside fxNames,
	/// so it must have at least as many entries.
	/// </summary>
	public static void PlayWorldFX(string animationName, Vector3 worldPosition, bool useWorldPosition = false, EffectScene scene = EffectScene.Fight) {
		if (string.IsNullOrEmpty(animationName)) { return; }

		int aniformIndex = -1;

		AFPrototype afPrototype = AFCfgMgr.Instance.Get(aniformIndex, animationName);
		if (afPrototype == null) { return; }

		List<string> fxNameList = afPrototype.fxNames;
		List<float> fxDelayList = afPrototype.fxDelays;
		EffectPlayData playData = CreateEffectPlayData(afPrototype.layer, scene);

		for (int i = 0; i < fxNameList.Count; i++) {
			string fxName = fxNameList[i];
			float delay = fxDelayList[i];

			EffectData effectData = GetEffectData(aniformIndex, fxName);
			if (effectData == null) { continue; }

			Effect fx = CreateWorldFX(effectData, playData);
			if (useWorldPosition) {
				fx.SetWorldPosition(worldPosition);
			}
		}
	}

	/// <summary>
	/// Returns an empty list when the name is empty, the aniform or its object is missing, no
	/// config row matches, or there is no skeleton. The aniform's own config row wins; otherwise
	/// the -1 preset is used. For example, aniform 12 without its own row for the animation takes
	/// config and effect data from -1 but still uses skeleton 12.
	/// </summary>
	public static List<long> PlayFX(bool isPlayer, string animationName, EffectScene scene = EffectScene.Fight) {
		List<long> fxIds = new List<long>();

		if (string.IsNullOrEmpty(animationName)) { return fxIds; }

		AniformInfo aniformInfo = GameAdapter.GetAniformInfo(isPlayer);
		GameObject obj = GameAdapter.GetAniformObj(isPlayer, scene);

		if (aniformInfo == null || obj == null) { return fxIds; }

		int aniformIndex = aniformInfo.monsterCfg.monsterIndex;
		AFPrototype afPrototype = AFCfgMgr.Instance.Get(aniformIndex, animationName);

		int searchFXIndex = aniformIndex;
		if (afPrototype == null) {
			// try to get preset effect using '-1' guid
			afPrototype = AFCfgMgr.Instance.Get(-1, animationName);
			searchFXIndex = -1;
		}

		if (afPrototype == null) { return fxIds; }


		// The skeleton is always looked up under the aniform's own index, even when the config
		// came from the -1 preset.
		SkeletonData skeletonData = GetSkeletonData(aniformIndex);
		if (skeletonData == null) { return fxIds; }


		List<string> fxNameList = afPrototype.fxNames;
		List<float> fxDelayList = afPrototype.fxDelays;
		List<long> effectIds = new List<long>();

		EffectPlayData playData = CreateEffectPlayData(afPrototype.layer, scene);

		for (int i = 0; i < fxNameList.Count; i++) {
			string fxName = fxNameList[i];
			float delay = fxDelayList[i];

			EffectData effectData = GetEffectData(searchFXIndex, fxName);
			// Names without effect data are skipped, so the returned list can hold fewer ids than
			// fxNames has entries.
			if (effectData == null) { continue; }

			long effectId = CreateFX(obj, skeletonData, effectData, playData, delay);
			effectIds.Add(effectId);
		}

		return effectIds;
	}


	/// <summary>
	/// For one aniform object in one scene, drops its pending create events and then stops its
	/// running effects. Nothing happens if the object or the manager is missing.
	/// </summary>
	public static void StopAllFX(bool isPlayer, EffectScene scene) {
		GameObject obj = GameAdapter.GetAniformObj(isPlayer, scene);
		EffectMgr efm = EffectMgr.Instance;

		if (obj == null || efm == null) { return; }

		efm.RemoveEvents(obj, EffectEventType.CREATE_FX, scene, true);

		efm.StopEffectsByScene(obj, scene, true);
	}

	/// <summary>
	/// The same two steps across a whole scene, with no object passed, so pending and running
	/// effects of every aniform there are affected.
	/// </summary>
	public static void StopAllFX(EffectScene scene) {
		EffectMgr efm = EffectMgr.Instance;

		if (efm == null) { return; }

		efm.RemoveEvents(null, EffectEventType.CREATE_FX, scene, false);

		efm.StopEffectsByScene(null, scene, false);
	}

	/// <summary>
	/// The stop is queued as a delete event, optionally delayed, so the effect ends when EffectMgr
	/// processes it, not during this call.
	/// </summary>
	public static void StopFX(long effectId, float delay = 0f) {
		EffectEvent ee = EffectEvent.EventDelFX(effectId, delay);

		EffectMgr.Instance.AddEvent(ee);
	}

	public static void StopFX(List<long> effectIds, float delay = 0f) {
		foreach (int id in effectIds) {
			StopFX(id, delay);
		}
	}


	public static SkeletonData GetSkeletonData(int aniformIndex) {
		SkeletonData data = SkeletonDataMgr.Instance.Get(aniformIndex);

		return data;
	}

	/// <summary>
	/// FXDNS maps the configured name to the real effect name for this index, and the same index is
	/// then used to find the data.
	/// </summary>
	public static EffectData GetEffectData(int aniformIndex, string fxName) {
		FXDNS fxdns = GameAdapter.GetFXDNS();
		string realFXName = fxdns.GetRealFXName(fxName, aniformIndex);

		EffectData data = EffectDataCfgMgr.Instance.GetData(aniformIndex, realFXName);

		return data;
	}

	/// <summary>
	/// Every effect plays at normal speed with no rotation. Only the layer and the scene vary.
	/// </summary>
	private static EffectPlayData CreateEffectPlayData(int layer, EffectScene scene) {
		EffectPlayData data = new EffectPlayData();
		data.speedRate = 1f;
		data.rotateParam = null;
		data.layer = layer;
		data.scene = scene;
		return data;
	}
}
