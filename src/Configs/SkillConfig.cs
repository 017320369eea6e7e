/// <summary>
/// A skill row.
/// </summary>
public class SkillConfig : ConfigTable<SkillConfig>
{
    public string Adapt;
}
