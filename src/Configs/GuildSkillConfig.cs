/// <summary>
/// A guild skill row.
/// </summary>
public class GuildSkillConfig : ConfigTable<GuildSkillConfig>
{
}
