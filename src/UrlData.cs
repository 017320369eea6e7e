/// <summary>
/// Addresses of the game server.
/// </summary>
public static class UrlData
{
    public static string urlRoot;

    /// <summary>
    /// The game server's address, read from the GAME_SERVER_URL environment variable.
    /// </summary>
    public static string UrlWarrior
    {
        get { return System.Environment.GetEnvironmentVariable("GAME_SERVER_URL"); }
    }
}
