/*
 * Reads a key/value CSV of tuning parameters into a string dictionary and converts values when
 * asked. Load parses the text asset with FileHelpers into CommonParam rows and stores each key
 * with its value, dropping the note column. GetString looks a key up, and GetFloat and GetInt
 * parse the string it returns. CommonParamKeys holds the key strings callers pass in. m_params is
 * created only by a successful Load, so the getters need Load to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using FileHelpers;

public class CommonParamCfg : IAsset
{
	public bool Load (string bundleName, string assetName)
	{
		TextAsset ta = ResourceMgr.Load (bundleName, assetName, typeof(TextAsset)) as TextAsset;
		if (ta == null)
			return false;


		FileHelperEngine engine = new FileHelperEngine (typeof(CommonParam));
		CommonParam[] array = engine.ReadString (ta.text) as CommonParam[];
		// A new dictionary replaces any earlier one, so a second Load discards the previously
		// loaded keys instead of merging with them.
		m_params = new Dictionary<string, string> ();
		foreach (CommonParam param in array) {
			// Dictionary.Add throws on a repeated key, so a file that lists the same key twice
			// ends Load with an ArgumentException.
			m_params.Add (param.key, param.val); 
		}
		return true; 
	}

	/// <summary>
	/// FileHelpers maps the comma-separated fields onto key, val and note in declaration order;
	/// IgnoreFirst skips the header row and IgnoreEmptyLines skips blank lines.
	/// </summary>
	[DelimitedRecord (",")]
	[IgnoreFirst]
	[IgnoreEmptyLines]
	public class CommonParam
	{
		public string key;
		public string val;
		/// <summary>
		/// Parsed so the three-column layout lines up, but Load never stores it.
		/// </summary>
		public string note;
	}

	/// <summary>
	/// Null until Load succeeds; a Load that finds no asset leaves it as it was.
	/// </summary>
	private Dictionary<string,string> m_params;

	// get methods
	public string GetString (string key)
	{
		string val = null;
		// TryGetValue leaves val null when the key is absent, so a missing key returns null
		// instead of throwing.
		m_params.TryGetValue (key, out val);
		return val;
	}

	public float GetFloat (string key)
	{
		string v = GetString (key);
		// A missing key gives 0 rather than an error, but a present value that is not a number
		// makes float.Parse throw a FormatException, and the parse follows the current culture's
		// number format.
		if (v == null)
			return 0f;

		float val = float.Parse (v);
		return val;
	}

	public int GetInt (string key)
	{
		string v = GetString (key);
		// Same fallback for a missing key; int.Parse throws a FormatException on text such as
		// "1.5" and an OverflowException on a value beyond the int range such as "3000000000".
		if (v == null)
			return 0;

		int val = int.Parse (v);
		return val;

	}



}

/// <summary>
/// Each constant's value is the exact key text that must appear in the first column of the
/// parameter file for CommonParamCfg to find it.
/// </summary>
public class CommonParamKeys
{
	public const string AutoSaveInterval = "AutoSaveInterval";
	public const string TapDamageMultiplier = "TapDamageMultiplier";

	public const string HPBase1 = "HPBase1";
	public const string AniformHPLevelOff = "AniformHPLevelOff";

	public const string HPBase2 = "HPBase2";
	public const string HPMultiplier1 = "HPMultiplier1";
	public const string HPMultiplier2 = "HPMultiplier2";
	public const string HPMultiplier3 = "HPMultiplier3";
	public const string HPMultiplier4 = "HPMultiplier4";
	public const string AniformHPMultiplier = "AniformHPMultiplier";

	public const string TapCostSlowDownLevel = "TapCostSlowDownLevel";
	public const string PlayerUpgradeBase = "PlayerUpgradeBase";
	public const string PlayerCostOffset = "PlayerCostOffset";

	public const string BaseSoftCurrencyMultiplier1 = "BaseSoftCurrencyMultiplier1";
	public const string BaseSoftCurrencyMultiplier2 = "BaseSoftCurrencyMultiplier2";
	public const string BaseSoftCurrencyMultiplier3 = "BaseSoftCurrencyMultiplier3";
	public const string BaseSoftCurrencyMultiplier4 = "BaseSoftCurrencyMultiplier4";

	public const string SoftCurrencyMultiplier = "SoftCurrencyMultiplier";
	public const string SoftCurrencySlope = "SoftCurrencySlope";

	public const string BossFightTimeLimit = "BossFightTimeLimit";

	public const string NewAniformAppearTime = "NewAniformAppearTime";

	public const string TapAnimationSpeedMax = "TapAnimationSpeedMax";
	public const string TapAnimationSpeedMin = "TapAnimationSpeedMin";
	public const string TapAnimationTouchSpeedDownLimit = "TapAnimationTouchSpeedDownLimit";
	public const string TapAnimationTouchSpeedUpLimit = "TapAnimationTouchSpeedUpLimit";

	// for gamemodes
	public const string TeasingTimes = "TeasingTimes";
	public const string GMUpgradeDPSBase = "GMUpgradeDPSBase";
	public const string GMEvolveDPSMultiplier = "GMEvolveDPSMultiplier";
	public const string GMUpgradeCostBase = "GMUpgradeCostBase";
	public const string GMEvolveCostMultiplier = "GMEvolveCostMultiplier";
	public const string GMSkillUnlockBase = "GMSkillUnlockBase";
	public const string GMReviveTimeMultiplier = "GMReviveTimeMultiplier";
	public const string GMReviveCostMultiplier = "GMReviveCostMultiplier";
	public const string GMMaxEvolveLevel = "GMMaxEvolveLevel";
	public const string GMEvolveIntervalLevel = "GMEvolveIntervalLevel";

	public const string IdleRewardStartTime = "IdleRewardStartTime";
	public const string IdleRewardMaxTime = "IdleRewardMaxTime";

	public const string BaseTypeChanceOnBoss = "BaseTypeChanceOnBoss";
	public const string BaseTypeChanceOnChampion = "BaseTypeChanceOnChampion";

	public const string EvolveMultiplierPrefix = "EvolveMultiplier";

	public const string GeneticRestoreCrystalDiscount = "GeneticRestoreCrystalDiscount";

	public const string GenticKnockoutStartStage = "GenticKnockoutStartStage";

	public const string DroneAppearInterval = "DroneAppearInterval";
	public const string DroneAppearStartStage = "DroneAppearStartStage";


	/// <summary>
	/// These two constant names differ from the key text they hold, so the file must contain
	/// BaseHVTAppearChance and HVTStartStage rather than the constant names.
	/// </summary>
	public const string BaseChestAppearChance = "BaseHVTAppearChance";
	public const string ChestStartStage = "HVTStartStage";
	public const string DropItemAppearTime = "DropItemAppearTime";

	public const string GivenNameCount = "GivenNameCount";
	public const string FamilyNameCount = "FamilyNameCount";

	public const string ChampionDropChipsStartStage = "ChampionDropChipsStartStage";
	public const string ChampionDropChipsInterval = "ChampionDropChipsInterval";
	public const string ChampionNormalDropChipsChance = "ChampionNormalDropChipsChance";
	public const string ChampionNormalDropChipsNumber = "ChampionNormalDropChipsNumber";
	public const string ChampionRareDropChipsNumber = "ChampionRareDropChipsNumber";

	public const string ArenaStageCount = "ArenaStageCount";

	public const string AllStageCount = "AllStageCount";


	public const string NextAttackAfterBeHit = "NextAttackAfterBeHit";

	public const string ResetSkillTreeProgress = "ResetSkillTreeProgress";
	public const string ResetSkillTreeSpecials = "ResetSkillTreeSpecials";
	public const string ResetSkillTreeCredits = "ResetSkillTreeCredits";
	public const string ResetSkillTreeGenetic = "ResetSkillTreeGenetic";

	public const string AppRateStage = "AppRateStage";

	public const string PrestigeLevel = "PrestigeLevel";

	public const string DNAFromHeroLevel = "DNAFromHeroLevel";
	public const string DNAFromStageBaseline = "DNAFromStageBaseline";
	public const string DNAFromStagePower = "DNAFromStagePower";
	public const string DNAFromStageDivider = "DNAFromStageDivider";

	public const string ChipFriendMaxBonus = "ChipFriendMaxBonus";
	public const string ChipFriendBonusAddMultiplier = "ChipFriendBonusAddMultiplier";
	public const string ChipFriendBonusMultiplier = "ChipFriendBonusMultiplier";

	public const string GMKnockoutMultiplier = "GMKnockoutMultiplier";

	/// <summary>
	/// Declared static rather than const, so its value is read at run time and can be reassigned;
	/// the key text itself matches the field name.
	/// </summary>
	public static string SkillTreeTabAppearAniformLevel = "SkillTreeTabAppearAniformLevel";

	public const string ChampionDefeatedEffectTime = "ChampionDefeatedEffectTime";

	public const string GenmodKillRate = "GenmodKillRate";

	public const string MaxLotteryNumber = "MaxLotteryNumber";

	public const string BannerADReplayInterval = "BannerADReplayInterval";

	public const string UnityAds_Android_AppId = "UnityAds_Android_AppId";
	public const string UnityAds_IOS_AppId = "UnityAds_IOS_AppId";

	public const string AdMob_Android_BannerAd_Id = "AdMob_Android_BannerAd_Id";
	public const string AdMob_Android_InterstitialAd_Id = "AdMob_Android_InterstitialAd_Id";
	public const string AdMob_IOS_BannerAd_Id = "AdMob_IOS_BannerAd_Id";
	public const string AdMob_IOS_InterstitialAd_Id = "AdMob_IOS_InterstitialAd_Id";


	public const string AdColony_Android_AppId = "AdColony_Android_AppId";
	public const string AdColony_Android_IncentivizedAd_ZoneId = "AdColony_Android_IncentivizedAd_ZoneId";

	public const string AdColony_IOS_AppId = "AdColony_IOS_AppId";
	public const string AdColony_IOS_IncentivizedAd_ZoneId = "AdColony_IOS_IncentivizedAd_ZoneId";

	public const string Vungle_Android_AppId = "Vungle_Android_AppId";
	public const string Vungle_IOS_AppId = "Vungle_IOS_AppId";

	public const string Flurry_Android_Id = "Flurry_Android_Id";
	public const string Flurry_IOS_Id = "Flurry_IOS_Id";



	public const string FriendMaxBonus = "FriendMaxBonus";
	public const string FriendBonusAddMultiplier = "FriendBonusAddMultiplier";
	public const string FriendBonusMultiplier = "FriendBonusMultiplier";

	public const string FriendBtnCoolDownTime = "FriendBtnCoolDownTime";
	public const string FriendSpecialMultiplier = "FriendSpecialMultiplier";
	public const string SpecialCriticalMultiplier = "SpecialCriticalMultiplier";
	public const string FriendTabHideStage = "FriendTabHideStage";


	public const string CloudAutoSaveTime = "CloudAutoSaveTime";


	public const string FacebookInviteURL = "FacebookInviteURL";
	public const string FacebookLikeURL = "FacebookLikeURL";

	public const string MinInstantKill = "MinInstantKill";
	public const string MaxInstantKill = "MaxInstantKill";
	public const string InstantKillmultiplier1 = "InstantKillmultiplier1";
	public const string InstantKillmultiplier2 = "InstantKillmultiplier2";


	public const string ChampionNameCount = "ChampionNameCount";
	public const string FriendButtonHideTimeRateWhenBossFight = "FriendButtonHideTimeRateWhenBossFight";

	public const string HPMultiplierStage1 = "HPMultiplierStage1";
	public const string HPMultiplierStage2 = "HPMultiplierStage2";
	public const string HPMultiplierStage3 = "HPMultiplierStage3";
	public const string HPMultiplierStage4 = "HPMultiplierStage4";
	public const string HPMultiplierStage5 = "HPMultiplierStage5";
	public const string NotificationTime = "NotificationTime";
	public const string IdleRewardMultiplier = "IdleRewardMultiplier";
	public const string SkillTreeCostDPSBonus = "SkillTreeCostDPSBonus";

	public const string MaxStage = "MaxStage";

	public const string SpecialTapCreditsCount = "SpecialTapCreditsCount";

	public const string KillButtonHideTimeRateWhenBossFight = "KillButtonHideTimeRateWhenBossFight";

	public const string FastKillVFXTime = "FastKillVFXTime";

	public const string TimeWeirdDetectValue = "TimeWeirdDetectValue";


}
