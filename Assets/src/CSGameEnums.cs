/// <summary>
/// Game-wide enums shared across scripts: tutorial script marks and event flags, UI tabs, dialog
/// kinds, weapon types, skeleton anchor points, tracked statistics, value kinds and sound event
/// kinds. Several enums mix explicit and implicit values. A member without an initializer takes the
/// previous value plus one, and explicit jumps leave gaps between groups. ScriptMark and
/// TutorialEventFlag each use None and INVALID as two names for zero, so the two names compare
/// equal.
/// </summary>
public enum ScriptMark
{
	None = 0,
	INVALID = None,
	
	Fight_Block,
	Fight_Dodge,
	Fight_Deflect,
	Fight_Stun,
	Fight_Practice_Win,
	Fight_Practice_Lose,
	Fight_Combo_Teach,
	Fight_Combo_Succeed,
	Fight_Special_Teach,
	Fight_Special,
	
	Screen_MonsterSelection,
	Screen_OpponentSelection1,
	Screen_OpponentSelectionActiveLab,
	Screen_Welcome,
	Screen_LevelUp,
	/// <summary>
	/// Placed among the screen members but numbered in sequence, so it is 16, and Screen_AniformTab
	/// is 17.
	/// </summary>
	Fight_Special_Succeed,
	Screen_AniformTab,
	/// <summary>
	/// The explicit 20 leaves 18 and 19 unused, and Screen_StoreTab becomes 21.
	/// </summary>
	Screen_InventoryTab = 20,
	Screen_StoreTab,
	
	/// <summary>
	/// Explicit 26 makes SkillTree_Combo 27 and SkillTree_Special 28.
	/// </summary>
	SkillTree_Genes = 26,
	SkillTree_Combo,
	SkillTree_Special,
	
	Play_BackGroud = 31,
	
	Screen_Jockey = 35,
	
	Jockey_LevelUp = 37,
	
	/// <summary>
	/// Takes 38 from Jockey_LevelUp = 37. Every later member up to SkillGeneEquiped (94) is
	/// numbered implicitly from here, so inserting a member above shifts all of their values.
	/// </summary>
	pvp_unlocked,
	
	AlphaFirstBossFight,
	BetaFirstBossFight,
	GameFirstBossFight,
	DeltaFirstBossFight,
	ChampionsFirstBossFight,
	
	AlphaFinalBossFight,
	BetaFinalBossFight,
	GameFinalBossFight,
	DeltaFinalBossFight,
	ChampionsFinalBossFight,
	
	AlphaFirstOverView,
	BetaFirstOverView,
	GameFirstOverView,
	DeltaFirstOverView,
	ChampionsFirstOverView,
	
	ScreenMapTutorial,
	ClassDivsionOneTutorial,
	AlphaInMapScreen,
	BetaInMapScreen,
	GameInMapScreen,
	DeltaInMapScreen,
	ChampionsInMapScreen,
	ClassDivsionTwoTutorial,
	
	BetaSkin,
	GammaSkin,
	DeltaSkin,
	ChampionsSkin,
	
	AniformSkinTutorial,
	AniformBetaSkin,
	AniformGammaSkin,
	AniformDeltaSkin,
	AniformChampionsSkin,
	
	AniformPurchaseTutorial,
	AniformPurchaseBetaTutorial,
	AniformPurchaseGammaTutorial,
	AniformPurchaseDeltaTutorial,
	AniformPurchaseChampionsTutorial,

	TutorialElement,
	
	PitFightBeginner,
	TournamentFight,
	UnlockBossFight,
	
	FirstBossFightLose,
	FirstBossFightWin,
	
	PitFightProfessional,
	PitFightVeteran,
	
	//tutorial for skilltree
	SkillGeneIntro,
	/// <summary>
	/// SkillGeneIntro above is 84, so this is 85.
	/// </summary>
	SkillGeneLabIntro,
	SkillGeneUpgrade,
	SkillComboIntro,
	SkillComboUpgrade,
	SkillSpecialIntro,
	SkillSpecialUpgrade,
	
	ScreenSkillTreeTutorial,
	SkillSpecialEquiped,
	SkillComboEquiped,
	SkillGeneEquiped,
	
	//*-----------------------Social-----------------------*//
	TutorialSocialOpponentScreen	=201,
	/// <summary>
	/// Follows the explicit 201, so this is 202 and the settings screen is 203, well above the 94
	/// that ends the earlier run.
	/// </summary>
	TutorialSocialMainScreen,
	TutorialSocialSettingScreen,
	
	TutorialLeaderBoardOpponentScreen = 204,
	TutorialLeaderBoardMainScreen,
	TutorialLeaderBoardScreen,
	
	PracticeFightOver = 207,
	
	TutorialMission,
	TutorialAniformSkin
	//|_______________________________________________________|
}

public enum Tab
{
	Friend = 0,
	Hero,
	Shop,
	Skill,
	Mission,
	
	/// <summary>
	/// The "New" variants continue after Mission (4), so FriendNew is 5 and SkillNew is 6.
	/// </summary>
	FriendNew,
	SkillNew
}

public enum TutorialEventFlag
{
	None = 0,
	INVALID = None,
	
	Practice_Fight_Over,
	
	SkillTree_Gene_Equipped,
	SkillTree_Combo_Equipped,
	SkillTree_Special_Equipped,
	
	/// <summary>
	/// SkillTree_Special_Equipped is 4, so the explicit 6 leaves 5 unused.
	/// </summary>
	FirstViewBetaDivision = 6,
	FirstViewGammaDivision,
	FirstViewDeltaDivision,
	FirstViewChampionsDivision,
	
	FirstBeatAlphaBoss = 10,
	FirstBeatBetaBoss,
	FirstBeatGammaBoss,
	FirstBeatDeltaBoss,
	FirstBeatChampionsBoss,
	
	SocialToturial = 15,
	Pvp = 16,
	
	Practice_Fight_Start		= 21,
	MissionTutorialStart		= 22,
	
	SkillGene		= 41,
	SkillCombo		= 42,
	SkillSpecial	= 43,
	
	Big_Overview_Introduction 		= 61,
	
	/// <summary>
	/// Counts up from Big_Overview_Introduction = 61, so this is 62 and CompleteFirstPitFight ends
	/// at 77.
	/// </summary>
	PitFight_Beginner,
	PitFight_Professional,
	PitFight_Veteran,
	
	Tournament_Fight,
	/// <summary>
	/// Here this is 66, while ScriptMark.UnlockBossFight is 79, so the two enums cannot be
	/// converted by number.
	/// </summary>
	UnlockBossFight,
	
	/// <summary>
	/// The order is Win (67) then Lose (68), the reverse of the ScriptMark pair.
	/// </summary>
	FirstBossFightWin,
	FirstBossFightLose,
	
	ChallengeFightTutorial,
	
	LeaderBoardToturial,
	
	ElementalTutorial,
	
	Tournament_Division1,
	Tournament_Division2,
	Tournament_Division3,
	Tournament_Division4,
	Tournament_Division5,
	
	CompleteFirstPitFight,
}

public enum TutorialDialogType
{
	CustomDialog = 0,
	DodgeDialog,
	DeflectDialog,
	AttackDialog,
	BlockDialog,
	/// <summary>
	/// None is 5, not zero, so a default-initialized value reads as CustomDialog.
	/// </summary>
	None,
}

public enum TutorialIntroduceDialogType
{
	Trainer = 0,
	NoPictures
}

public enum WeaponType
{
	Invalid = 0,
	Claw,
	Punch,
}

public enum SkeletonAnchorPosition
{
	None = 0,
	Halo = 1,
	Head = 2,
	LeftEye = 3,
	RightEye = 4,
	Mouth = 5,
	Torso = 6,
	Back = 7,
	LeftShoulder = 8,
	RightShoulder = 9,
	LeftArm = 10,
	RightArm = 11,
	LeftHand = 12,
	RightHand = 13,
	LeftLeg = 14,
	RightLeg = 15,
	LeftFoot = 16,
	RightFoot = 17,
	Tail = 18,
	Addon = 19,
	Aura = 20,
	Root = 21,
	LeftNose = 22,
	RightNose = 23,
	LeftHand2 = 24,
	RightHand2 = 25,
	LeftFoot2 = 26,
	RightFoot2 = 27,
}

public enum StatsType
{
	Invalid = 0, // Must always be first, don't change value.
	NumberOfStagesCompleted = 1, // Don't change, existing analytics.
	HighestStageEver = 2, // Don't change, existing analytics.
	NumberOfRegularOpponentsDefeated = 3, // Don't change, existing analytics.
	NumberOfBossesDefeated = 4, // Don't change, existing analytics.
	NumberOfChampionsDefeated = 5, // Don't change, existing analytics.
	NumberOfTimesDefeatedByBossAndChampion = 6, // Don't change, existing analytics.
	NumberOfCriticalHits = 7, // Don't change, existing analytics.
	NumberOfDronesExploded = 8, // Don't change, existing analytics.
	NumberOfCreditsCollected = 9, // Don't change, existing analytics.
	NumberOfCrystalCollected = 10, // Don't change, existing analytics.
	NumberOfChipsCollected = 11, // Don't change, existing analytics.
	NumberOfPrestiges = 12, // Don't change, existing analytics.
	DaysPlayed = 13, // Don't change, existing analytics.
	HighestTotalGMDPS = 14, // Don't change, existing analytics.
	HighestTotalTapDamage = 15, // Don't change, existing analytics.
	HighestAniformLevel = 16, // Don't change, existing analytics.
	FavouriteSpecial = 17, // Don't change, existing analytics.
	NumberOfMissionsCompleted = 18, // Don't change, existing analytics.
	NumberOfFriendsAdded = 19, // Don't change, existing analytics.
	NumberOfTimesCalledForFriendHelp = 20, // Don't change, existing analytics.
	NumberOfSkillTreeNodesUnlocked = 21, // Don't change, existing analytics.
	NumberOfSkillTreeNodesLeveledUp = 22, // Don't change, existing analytics.
	NumberOfAniformsCollected = 23, // Don't change, existing analytics.
	TimePlayed = 24,
}

public enum ValueType
{
	/// <summary>
	/// Value is 0, so an unset field of this type reads as Value.
	/// </summary>
	Value =	0,
	Percent,
}

public enum SoundEventType
{	CREATE_SFX = 0,
	/// <summary>
	/// Follows CREATE_SFX = 0, so this is 1.
	/// </summary>
	DELETE_SFX_BY_SFXID,
}
