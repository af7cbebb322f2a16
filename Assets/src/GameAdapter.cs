/*
 * Resolves the aniform objects, aniform info, touch position and FXDNS from either the FX editor
 * module or the running game, chosen by isFXEditorMode. Each public getter hands off to a
 * game-mode or an editor-mode helper, so PlayEffect and FXOuter call the same methods in both
 * modes. Callers must expect null: in game mode, any scene other than Fight, Evolve or Lottery
 * yields no object.
 */
using UnityEngine;

public class GameAdapter {
	public GameAdapter() { }

	/// <summary>
	/// A static flag read again on every call, so switching it redirects all later lookups at once.
	/// </summary>
	public static bool isFXEditorMode = false;


	public static GameObject GetAniformObj(bool isPlayer, EffectScene scene) {
		GameObject obj = null;

		if (isFXEditorMode) {
			obj = GetAniformObj_FXEditorMode(isPlayer, scene);
		}
		else {
			obj = GetAniformObj_GameMode(isPlayer, scene);
		}

		return obj;
	}

	public static AniformInfo GetAniformInfo(bool isPlayer) {
		AniformInfo aniformInfo = null;

		if (isFXEditorMode) {
			aniformInfo = GetAniformInfo_FXEditorMode(isPlayer);
		}
		else {
			aniformInfo = GetAniformInfo_GameMode(isPlayer);
		}

		return aniformInfo;
	}

	public static Vector3 GetTouchPositon_InFightSpace() {
		Vector3 pos = Vector3.zero;

		if (isFXEditorMode) {
			pos = GetTouchPosition_InFightSpace_FXEditorMode();
		}
		else {
			pos = GetTouchPosition_InFightSpace_GameMode();
		}

		return pos;
	}

	public static FXDNS GetFXDNS() {
		FXDNS fxdns = null;
		
		if (isFXEditorMode) {
			fxdns = FXEditorModule.Instance.fxDNS;
		}
		else {
			fxdns = EffectModule.Instance.fxDNS;
		}

		return fxdns;
	}


	/// <summary>
	/// In the Fight scene, the player side resolves to the friend's object while friend assist is
	/// active, and the enemy side to the current enemy. The Evolve and Lottery scenes ignore
	/// isPlayer and always return that scene's player object.
	/// </summary>
	private static GameObject GetAniformObj_GameMode(bool isPlayer, EffectScene scene) {
		GameObject obj = null;

		if (scene == EffectScene.Fight) {
			if (isPlayer) {
				if (FightMgr.Instance.FriendAssisting) {
					// friend assist mode
					obj = FightStageModule.Instance.friendStageMgr.friend;
				}
				else {
					obj = FightStageModule.Instance.playerStageMgr.player;
				}
			}
			else {
				obj = FightStageModule.Instance.CurrentEnemyObject;
			}
		}
		else if (scene == EffectScene.Evolve) {
			obj = EvolveChangeModule.Instance.evolveStageMgr.player;
		}
		else if (scene == EffectScene.Lottery) {
			obj = LotteryModule.Instance.lotteryMgr.player;
		}

		return obj;
	}

	/// <summary>
	/// The editor has one stage per side, so scene is ignored and only isPlayer decides.
	/// </summary>
	private static GameObject GetAniformObj_FXEditorMode(bool isPlayer, EffectScene scene) {
		GameObject obj = null;

		if (isPlayer) {
			obj = FXEditorModule.Instance.playerStage.aniformObj;
		}
		else {
			obj = FXEditorModule.Instance.enemyStage.aniformObj;
		}

		return obj;
	}


	/// <summary>
	/// During friend assist, each call builds a new AniformInfo from the friend's monster config
	/// and tags it as Player. Otherwise the stored player monster is returned.
	/// </summary>
	private static AniformInfo GetAniformInfo_GameMode(bool isPlayer) {
		AniformInfo aniformInfo = null;

		if (isPlayer) {
			if (FightMgr.Instance.FriendAssisting) {
				// friend assist mode
				aniformInfo = new AniformInfo(ChaosModule.monstersCfg.GetMonsterCfg(UIFriendTab.FriendAniformId), AniformType.Player);
			}
			else {
				aniformInfo = PlayerDataMgr.Instance.PlayerMonster;
			}
		}
		else {
			aniformInfo = FightStageModule.Instance.CurrentEnemy;
		}

		return aniformInfo;
	}

	private static AniformInfo GetAniformInfo_FXEditorMode(bool isPlayer) {
		AniformInfo aniformInfo = null;

		if (isPlayer) {
			aniformInfo = FXEditorModule.Instance.Player;
		}
		else {
			aniformInfo = FXEditorModule.Instance.Enemy;
		}

		return aniformInfo;
	}


	/// <summary>
	/// Picks a random finger position and projects it through the editor camera into world space.
	/// </summary>
	private static Vector3 GetTouchPosition_InFightSpace_FXEditorMode() {
		Camera cam = FXEditorModule.Instance.camera;
		Vector2 pos = TouchNotifier.GetFingerPositionRandomly();

		Vector3 worldPos = TouchNotifier.GetWorldPostion(cam, pos);

		return worldPos;
	}

	/// <summary>
	/// Same projection as the editor version, but through the fight stage camera.
	/// </summary>
	private static Vector3 GetTouchPosition_InFightSpace_GameMode() {
		Camera cam = FightStageModule.Instance.camera;
		Vector2 pos = TouchNotifier.GetFingerPositionRandomly();

		Vector3 worldPos = TouchNotifier.GetWorldPostion(cam, pos);

		return worldPos;
	}
}
