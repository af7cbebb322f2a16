/// <summary>
/// Why the player's model was loaded, passed on by PlayerStageMgr.OnPlayerLoaded.
/// </summary>
public enum LoadType
{
    ByGame,
    RELIVE,
}
