// The host: does the engine's part for the game (see README). The start is issue 3.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
