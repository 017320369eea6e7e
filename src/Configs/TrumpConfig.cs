/// <summary>
/// A trump row.
/// </summary>
public class TrumpConfig : ConfigTable<TrumpConfig>
{
    public int Class;
    public string Name;
    public int Item;
    public string Decompose;
}
