/// <summary>
/// A bubble tip row.
/// </summary>
public class BubbleConfig : ConfigTable<BubbleConfig>
{
    public int Cooldown;
    public string Desc;
    public int Order;
    public int Duration;
}
