/// <summary>
/// Event that submits a leaderboard score; parsed case-sensitively from leaderboard_cfg.trigger.
/// </summary>
public enum LeaderBoardTrigger
{
    StageChanged,
}
