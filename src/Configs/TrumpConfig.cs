/// <summary>
/// A trump row.
/// </summary>
public class TrumpConfig : ConfigTable<TrumpConfig>
{
    public int Class;
    public string Name;
    public int Item;
    public string Decompose;
    /// <summary>
    /// Attribute per star: pairs of AttributeType and value.
    /// </summary>
    public int[] Attr;
    /// <summary>
    /// Pairs of AttachAbilityType and value.
    /// </summary>
    public int[] Skill;
}
