/// <summary>
/// A game setting row.
/// </summary>
public class GameConfigConfig : ConfigTable<GameConfigConfig>
{
    public int Value;
}
