/// <summary>
/// A roulette activity row.
/// </summary>
public class ActvRouletteConfig : ConfigTable<ActvRouletteConfig>
{
    public string Name;
}
