/// <summary>
/// An avatar frame row.
/// </summary>
public class SetHeadBoxConfig : ConfigTable<SetHeadBoxConfig>
{
    public int Icon;
}
