/// <summary>
/// A Wizard level attribute row.
/// </summary>
public class RoleAttribute2Config : RoleAttributeRow<RoleAttribute2Config>
{
}
