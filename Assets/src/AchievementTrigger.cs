/// <summary>
/// Game events counted by achievements; parsed case-insensitively from the achievement_cfg
/// eventTrigger column.
/// </summary>
public enum AchievementTrigger
{
    none,
    EvolveAniform,
    BeatChampion,
    PrestigeFirst,
    UnlockGeneticModification,
    ReleaseSpecialSameTime,
    UnlockGeneticBonuses,
    UnlockProgressNodes,
    UnlockSpecialsNodes,
    UnlockCreditsNodes,
    UnlockGeneticNodes,
    ReachMaximumEvolution,
    AddFriend,
    CollectAniform,
}
