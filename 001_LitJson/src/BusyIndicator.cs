// Placeholder until issue 10: the busy indicator shown while a server request runs.
public class BusyIndicator
{
    public enum Mode
    {
        None,
    }
}
