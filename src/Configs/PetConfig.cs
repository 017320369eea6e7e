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
    /// <summary>
    /// Pieces (held Item) to open the pet at [0], to raise it from level n at [n].
    /// </summary>
    public int[] Cost;
    /// <summary>
    /// Pairs of AttributeType and value, each value times the pet's level.
    /// </summary>
    public int[] Attr;
}
