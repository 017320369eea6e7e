/// <summary>
/// A Crusader level attribute row.
/// </summary>
public class RoleAttribute4Config : RoleAttributeRow<RoleAttribute4Config>
{
}
