/// <summary>
/// A role class row.
/// </summary>
public class RoleClassConfig : ConfigTable<RoleClassConfig>
{
    public int HeadIcon;
    public string Name;
}
