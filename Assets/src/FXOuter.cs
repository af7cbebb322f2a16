/*
 * Listens to game, UI and touch events and starts or stops effects through PlayEffect. Awake
 * stores the component for the static Instance property. Start subscribes the handlers and
 * OnDestroy unsubscribes the same set, so a handler added to one must be added to the other or it
 * keeps firing after the component is gone. Effects that must end on a later event keep the id
 * list returned by PlayEffect.PlayFX in a field; the matching stop handler passes that list to
 * StopFX and nulls the field. One-shot effects discard their ids, and scene-wide stops use
 * StopAllFX instead of stored ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class FXOuter : MonoBehaviour {
	private static FXOuter m_instance;

	/// <summary>
	/// Id lists for the four special buffs, filled by PlayFX_Special and emptied by StopFX_Special.
	/// The suffixes match the effect names fx_sp_buff1/2/4/5.
	/// </summary>
	private List<long> fxIds_spBuff1;
	private List<long> fxIds_spBuff2;
	private List<long> fxIds_spBuff4;
	private List<long> fxIds_spBuff5;

	/// <summary>
	/// Set when a chest enemy appears. Cleared by RemoveFXChest when the chest dies or a boss or
	/// champion arrives.
	/// </summary>
	private List<long> fxIds_chest;

	/// <summary>
	/// Stored when the player's prestige animation starts. Those effects end through StopAllFX on
	/// the Lottery scene in HandleonPrestigeFinish, not through this list.
	/// </summary>
	private List<long> fxIds_prestige;
	/// <summary>
	/// Kept apart from fxIds_spBuff5 even though it plays the same effect, so ending the shop item
	/// does not stop a running TapGold special, and the reverse.
	/// </summary>
	private List<long> fxIds_goodsTapGold;


	public FXOuter() {
	}


	private void Awake() {
		m_instance = this;
	}

	public static FXOuter Instance {
		get { return m_instance; }
	}


	/// <summary>
	/// Only drops the references: effects still running are not stopped, and afterwards they can no
	/// longer be reached through the per-type stop methods.
	/// </summary>
	public void Clean() {
		fxIds_spBuff1 = null;
		fxIds_spBuff2 = null;
		fxIds_spBuff4 = null;
		fxIds_spBuff5 = null;

		fxIds_chest = null;

		fxIds_prestige = null;

		fxIds_goodsTapGold = null;
	}

	private void Start() {
		AnimationController.OnAnimationBegin += HandleOnAnimationBegin;

		AnimationController.OnBeHit += HandleOnBeHit;

		FightMgr.OnEnemyChanged += HandleOnEnemyBorn;
		FightMgr.OnEnemyDead += HandleOnEnemyDie;

		FightMgr.OnPreFastKill += HandleOnFastKilled;

		AniformSpecial.onSpecialActiveBegin += HandleonAniformSpecialActiveBegin;
		AniformSpecial.onSpecialActiveEnd += HandleonAniformSpecialActiveEnd;
		DroneSpecial.onSpecialActiveBegin += HandleonDroneSpecialActiveBegin;
		DroneSpecial.onSpecialActiveEnd += HandleonDroneSpecialActiveEnd;

		Goods.onGoodsUseBegin += HandleonGoodsUseBegin;
		Goods.onGoodsUseEnd += HandleonGoodsUseEnd;

		TouchNotifier.OnFingerTouched += HandleOnFingerTouched;

		EvolveStageMgr.OnEvolveEffectStart += HandleonEvolveStart;
		EvolveStageMgr.onEvloveFinish += HandleonEvolveFinish;

		ShowBlackBg.onMoveIntoFightScene += HandleonMoveIntoFightScene;
		UIPrestige.onMoveOutFightScene += HandleonMoveOutFightScene;

		LotteryMgr.onMoveIntoLotteryScene += HandleonMoveIntoLotteryScene;
		LotteryMgr.onMoveOutLotteryScene += HandleonMoveOutLotteryScene;

		PlayerDataMgr.onLottery += HandleonLottery;
		LotteryMgr.onShowLotteryBlack += HandleonPrestigeFinish;
	}

	private void OnDestroy() {
		AnimationController.OnAnimationBegin -= HandleOnAnimationBegin;

		AnimationController.OnBeHit -= HandleOnBeHit;

		FightMgr.OnEnemyChanged -= HandleOnEnemyBorn;
		FightMgr.OnEnemyDead -= HandleOnEnemyDie;

		FightMgr.OnPreFastKill -= HandleOnFastKilled;

		AniformSpecial.onSpecialActiveBegin -= HandleonAniformSpecialActiveBegin;
		AniformSpecial.onSpecialActiveEnd -= HandleonAniformSpecialActiveEnd;
		DroneSpecial.onSpecialActiveBegin -= HandleonDroneSpecialActiveBegin;
		DroneSpecial.onSpecialActiveEnd -= HandleonDroneSpecialActiveEnd;

		Goods.onGoodsUseBegin -= HandleonGoodsUseBegin;
		Goods.onGoodsUseEnd -= HandleonGoodsUseEnd;

		TouchNotifier.OnFingerTouched -= HandleOnFingerTouched;

		EvolveStageMgr.OnEvolveEffectStart -= HandleonEvolveStart;
		EvolveStageMgr.onEvloveFinish -= HandleonEvolveFinish;

		ShowBlackBg.onMoveIntoFightScene -= HandleonMoveIntoFightScene;
		UIPrestige.onMoveOutFightScene -= HandleonMoveOutFightScene;

		LotteryMgr.onMoveIntoLotteryScene -= HandleonMoveIntoLotteryScene;
		LotteryMgr.onMoveOutLotteryScene -= HandleonMoveOutLotteryScene;

		PlayerDataMgr.onLottery -= HandleonLottery;
		LotteryMgr.onShowLotteryBlack -= HandleonPrestigeFinish;
	}

	/// <summary>
	/// Player defeat animations get no effect. The player's evolve animation plays in the Evolve
	/// scene and prestige plays in the Lottery scene. Every other animation, including all enemy
	/// animations, plays in the Fight scene, with the animation name used as the FX config key.
	/// </summary>
	private void HandleOnAnimationBegin(AnimationController controller, string animationName) {
		if (controller.isPlayer) {
			if (animationName.Equals("defeated_1") || animationName.Equals("defeated_2")) {
				return;
			}
			else if (animationName.Equals("evolve")) {
				PlayEffect.PlayFX(controller.isPlayer, animationName, EffectScene.Evolve);
				return;
			}
			else if (animationName.Equals("prestige")) {
				fxIds_prestige = PlayEffect.PlayFX(controller.isPlayer, animationName, EffectScene.Lottery);
				return;
			}
		}

		PlayEffect.PlayFX(controller.isPlayer, animationName, EffectScene.Fight);
	}


	/// <summary>
	/// A chest enemy starts the chest effect. A boss or champion removes it. Any other enemy type
	/// leaves it running.
	/// </summary>
	private void HandleOnEnemyBorn(AniformType aniformType) {
		if (aniformType == AniformType.EnemyChest) {
			fxIds_chest = PlayEffect.PlayFX(false, "fx_chest");
		} else if (aniformType == AniformType.EnemyBoss || aniformType == AniformType.EnemyChampion) {
			RemoveFXChest();
		}
	}

	/// <summary>
	/// A chest's effect ends when the chest dies; a champion's death plays a one-shot fireworks
	/// effect on the enemy side.
	/// </summary>
	private void HandleOnEnemyDie(AniformType aniformType) {
		if (aniformType == AniformType.EnemyChest) {
			RemoveFXChest();
		}
		else if (aniformType == AniformType.EnemyChampion) {
			PlayEffect.PlayFX(false, "fx_fireworks");
		}
	}

	private void HandleOnFastKilled() {
		PlayEffect.PlayFX(false, "fx_boom_vip");
	}

	/// <summary>
	/// The null check makes repeated removal harmless; nulling the field afterwards stops the same
	/// ids being stopped twice.
	/// </summary>
	private void RemoveFXChest() {
		if (fxIds_chest != null) {
			PlayEffect.StopFX(fxIds_chest);
			fxIds_chest = null;
		}
	}


	/// <summary>
	/// Layers up to three effects on the side that was hit. First, one of two base hit effects: the
	/// integer Random.Range(0, 2) returns 0 or 1, so each is picked half the time. Second, an
	/// element effect once elements are unlocked. Third, an extra effect for special hits.
	/// </summary>
	private void HandleOnBeHit(AnimationController controller, bool isSpecial) {
		bool isPlayer = controller.isPlayer;

		int v = Random.Range(0, 2);
		string fxName = "fx_beHit";
		if (v == 1) {
			fxName = "fx_beHit2";
		}

		PlayEffect.PlayFX(isPlayer, fxName);

		if (PlayerDataMgr.Instance.isElementUnlocked) {
			// The element comes from the other side. When the player is hit, GetAniformInfo(false)
			// gives the enemy, so a Fire enemy puts fx_behit_fire on the player.
			AniformInfo aniformInfo = GameAdapter.GetAniformInfo(!isPlayer);
			ElementType e = aniformInfo.monsterCfg.GetElement();

			string fxName1 = null;
			// Elements without a case leave fxName1 null, so no element effect plays for them.
			switch (e) {
				case ElementType.Ice:
					fxName1 = "fx_behit_ice";
					break;
				case ElementType.Fire:
					fxName1 = "fx_behit_fire";
					break;
				case ElementType.Shock:
					fxName1 = "fx_behit_shock";
					break;
				case ElementType.Toxin:
					fxName1 = "fx_behit_poison";
					break;
			}

			if (fxName1 != null) {
				PlayEffect.PlayFX(isPlayer, fxName1);
			}
		}

		if (isSpecial) {
			PlayEffect.PlayFX(isPlayer, "fx_behit_special");
		}
	}


	/// <summary>
	/// An id that SpecialMgr does not know is ignored. Otherwise the special's effect type picks
	/// the buff effect to start.
	/// </summary>
	private void HandleonAniformSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime) { 
		AniformSpecial special = AniformSpecialModule.Instance.SpecialMgr.GetById(specialId);
		if (special == null) { return; }

		AniformSpecial.EffectType effectType = special.GetEffectType();

		PlayFX_Special(effectType);
	}

	private void HandleonAniformSpecialActiveEnd(int specialId) {
		AniformSpecial special = AniformSpecialModule.Instance.SpecialMgr.GetById(specialId);
		if (special == null) { return; }

		AniformSpecial.EffectType effectType = special.GetEffectType();

		StopFX_Special(effectType);
	}


	/// <summary>
	/// Drone specials read their effect type from the prototype but use the same play and stop
	/// mapping. A drone and an aniform special of the same type therefore share one stored id
	/// field.
	/// </summary>
	private void HandleonDroneSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime) { 
		DroneSpecial droneSpecial = AniformSpecialModule.Instance.DroneSpecialMgr.GetById(specialId);
		if (droneSpecial == null) { return; }

		AniformSpecial.EffectType effectType = droneSpecial.Prototype.effectType;

		PlayFX_Special(effectType);
	}

	private void HandleonDroneSpecialActiveEnd(int specialId) {
		DroneSpecial droneSpecial = AniformSpecialModule.Instance.DroneSpecialMgr.GetById(specialId);
		if (droneSpecial == null) { return; }

		AniformSpecial.EffectType effectType = droneSpecial.Prototype.effectType;

		StopFX_Special(effectType);
	}


	private void HandleonGoodsUseBegin(int goodsId, Goods.EffectType effectType, int beginTime, int endTime) {
		PlayFX_Goods(effectType);
	}

	private void HandleonGoodsUseEnd(int goodsId, Goods.EffectType effectType) {
		StopFX_Goods(effectType);
	}


	/// <summary>
	/// Only these four effect types have a buff effect; any other type does nothing. Each stores
	/// its ids in its own field so StopFX_Special can end it.
	/// </summary>
	private void PlayFX_Special(AniformSpecial.EffectType effectType) {
		if (effectType == AniformSpecial.EffectType.ConstantDamage) {
			fxIds_spBuff1 = PlayEffect.PlayFX(true, "fx_sp_buff1");
		}
		else if (effectType == AniformSpecial.EffectType.CriticalChanceBoost) {
			fxIds_spBuff2 = PlayEffect.PlayFX(true, "fx_sp_buff2");
		}
		else if (effectType == AniformSpecial.EffectType.TapDamageIncrease) {
			fxIds_spBuff4 = PlayEffect.PlayFX(true, "fx_sp_buff4");
		}
		else if (effectType == AniformSpecial.EffectType.TapGold) {
			fxIds_spBuff5 = PlayEffect.PlayFX(true, "fx_sp_buff5");
		}
	}

	/// <summary>
	/// Mirrors PlayFX_Special type by type. Stopping a type with nothing stored does nothing.
	/// </summary>
	private void StopFX_Special(AniformSpecial.EffectType effectType) {
		if (effectType == AniformSpecial.EffectType.ConstantDamage) {
			if (fxIds_spBuff1 != null) {
				PlayEffect.StopFX(fxIds_spBuff1);
				fxIds_spBuff1 = null;
			}
		}
		else if (effectType == AniformSpecial.EffectType.CriticalChanceBoost) {
			if (fxIds_spBuff2 != null) {
				PlayEffect.StopFX(fxIds_spBuff2);
				fxIds_spBuff2 = null;
			}
		}
		else if (effectType == AniformSpecial.EffectType.TapDamageIncrease) {
			if (fxIds_spBuff4 != null) {
				PlayEffect.StopFX(fxIds_spBuff4);
				fxIds_spBuff4 = null;
			}
		}
		else if (effectType == AniformSpecial.EffectType.TapGold) {
			if (fxIds_spBuff5 != null) {
				PlayEffect.StopFX(fxIds_spBuff5);
				fxIds_spBuff5 = null;
			}
		}
	}


	/// <summary>
	/// AutoAttack goes through the ConstantDamage path and so shares fxIds_spBuff1 with that
	/// special. Ending either one stops the effect started by the other.
	/// </summary>
	private void PlayFX_Goods(Goods.EffectType effectType) {
		if (effectType == Goods.EffectType.AutoAttack) { // alias for Constant Damage skill
			PlayFX_Special(AniformSpecial.EffectType.ConstantDamage);
		}
		else if (effectType == Goods.EffectType.ShopTapGold) {
			fxIds_goodsTapGold = PlayEffect.PlayFX(true, "fx_sp_buff5");
		}
	}

	/// <summary>
	/// Mirrors PlayFX_Goods. ShopTapGold stops only its own list, leaving the special TapGold
	/// effect alone.
	/// </summary>
	private void StopFX_Goods(Goods.EffectType effectType) {
		if (effectType == Goods.EffectType.AutoAttack) { // alias for Constant Damage skill
			StopFX_Special(AniformSpecial.EffectType.ConstantDamage);
		}
		else if (effectType == Goods.EffectType.ShopTapGold) {
			if (fxIds_goodsTapGold != null) {
				PlayEffect.StopFX(fxIds_goodsTapGold);
				fxIds_goodsTapGold = null;
			}
		}
	}


	/// <summary>
	/// The notifier decides whether this touch shows an effect. The position comes from
	/// GameAdapter, which picks a random finger and projects it into fight space, so fx_tap is
	/// placed there.
	/// </summary>
	private void HandleOnFingerTouched(bool playEffect) {
		if (!playEffect) { return; }

		Vector3 pos = GameAdapter.GetTouchPositon_InFightSpace();
		PlayEffect.PlayWorldFX("fx_tap", pos, true);
	}


	/// <summary>
	/// Starts the evolve opening effect on the player in the Evolve scene.
	/// </summary>
	private void HandleonEvolveStart() {
		PlayEffect.PlayFX(true, "fx_evolve_begin", EffectScene.Evolve);
	}


	/// <summary>
	/// Clears the whole Evolve scene, pending creations included, which also ends the effects
	/// started by HandleOnAnimationBegin for the evolve animation.
	/// </summary>
	private void HandleonEvolveFinish(int specialId) {
		PlayEffect.StopAllFX(EffectScene.Evolve);
	}


	/// <summary>
	/// Scene transition effects play on the player in the Fight scene.
	/// </summary>
	private void HandleonMoveIntoFightScene() {
		PlayEffect.PlayFX(true, "fx_moveinto_fightscene", EffectScene.Fight);
	}

	private void HandleonMoveOutFightScene() {
		PlayEffect.PlayFX(true, "fx_moveout_fightscene", EffectScene.Fight);
	}


	private void HandleonMoveIntoLotteryScene() {
	}

	/// <summary>
	/// Plays on the Lottery scene's player object, which GameAdapter picks for EffectScene.Lottery.
	/// </summary>
	private void HandleonMoveOutLotteryScene() {
		PlayEffect.PlayFX(true, "fx_moveout_lotteryscene", EffectScene.Lottery);
	}


	/// <summary>
	/// Spawned straight in world space. useWorldPosition is false, so Vector3.zero is not applied
	/// and the effect keeps its spawned position.
	/// </summary>
	private void HandleonLottery() {
		PlayEffect.PlayWorldFX("fx_lottery", Vector3.zero, false, EffectScene.Lottery);
	}


	/// <summary>
	/// Clearing the Lottery scene also ends the prestige animation's effects stored in
	/// fxIds_prestige.
	/// </summary>
	private void HandleonPrestigeFinish() {
		PlayEffect.StopAllFX(EffectScene.Lottery);
	}
}
