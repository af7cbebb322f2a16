/// <summary>
/// The busy indicator a server request may show while it runs; the game's requests show none.
/// </summary>
public class BusyIndicator
{
    public enum Mode
    {
        None,
    }
}
