/// <summary>
/// Addresses of the game server.
/// </summary>
public static class UrlData
{
    public static string urlRoot;

    public static string UrlWarrior;
}
