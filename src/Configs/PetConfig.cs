/// <summary>
/// A pet row.
/// </summary>
public class PetConfig : ConfigTable<PetConfig>
{
    public string Name;
    public int Model;
    public float[] Transform;
    public int Item;
    public string Decompose;
    public string[] SkillName;
    public string Skill;
    public int[] SkillIcon;
}
