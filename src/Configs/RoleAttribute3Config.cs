/// <summary>
/// A WitchHunter level attribute row.
/// </summary>
public class RoleAttribute3Config : RoleAttributeRow<RoleAttribute3Config>
{
}
