/// <summary>
/// A skill evolution stage row.
/// </summary>
public class SkillAdaptConfig : ConfigTable<SkillAdaptConfig>
{
    public string Desc;
}
