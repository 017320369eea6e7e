/// <summary>
/// An on-sale activity row.
/// </summary>
public class ActvOnSaleConfig : ConfigTable<ActvOnSaleConfig>
{
    public string Name;
}
