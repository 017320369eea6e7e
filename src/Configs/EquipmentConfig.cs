/// <summary>
/// An equipment row.
/// </summary>
public class EquipmentConfig : ConfigTable<EquipmentConfig>
{
    public int EqpLevel;
    public string EqpName;
    public int Quality;
    /// <summary>
    /// Pairs of AttributeType and value, the main attribute first.
    /// </summary>
    public int[] Attr;
}
