/// <summary>
/// An equipment row.
/// </summary>
public class EquipmentConfig : ConfigTable<EquipmentConfig>
{
    public int EqpLevel;
    public string EqpName;
}
