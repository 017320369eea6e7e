/// <summary>
/// An avatar row.
/// </summary>
public class SetHeadConfig : ConfigTable<SetHeadConfig>
{
    public int Icon;
}
