/// <summary>
/// A pet skill row.
/// </summary>
public class PetSkillConfig : ConfigTable<PetSkillConfig>
{
    public string Desc;
}
