/// <summary>
/// A skill level row.
/// </summary>
public class SkillUpgradeConfig : ConfigTable<SkillUpgradeConfig>
{
    public int Gold;
}
