/// <summary>
/// Mission goal kind; parsed case-insensitively from missions_cfg (StringToEnum.StringToMissionType),
/// Invalid when the text does not parse.
/// </summary>
public enum MissionType
{
    Invalid,
    KillAniforms,
    CollectTotalCredits,
    ReachStage,
    CollectChips,
    RecordTotalDPS,
    KillChampions,
    RecordTaps,
    Prestige,
    TapDrones,
    CriticalHits,
    KillHighValueTargets,
    HighestTotalGMDPS,
}
