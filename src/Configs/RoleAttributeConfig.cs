/// <summary>
/// A Warrior level attribute row.
/// </summary>
public class RoleAttributeConfig : RoleAttributeRow<RoleAttributeConfig>
{
}
