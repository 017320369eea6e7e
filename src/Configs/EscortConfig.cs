/// <summary>
/// An escort car row.
/// </summary>
public class EscortConfig : ConfigTable<EscortConfig>
{
    public string CarName;
    public int CarLv;
}
