/// <summary>
/// A guild skill row.
/// </summary>
public class GuildSkillConfig : ConfigTable<GuildSkillConfig>
{
    /// <summary>
    /// Percent added to every attribute per skill level.
    /// </summary>
    public int Rate;
}
