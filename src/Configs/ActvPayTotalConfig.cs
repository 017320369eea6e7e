/// <summary>
/// A total-pay activity row.
/// </summary>
public class ActvPayTotalConfig : ConfigTable<ActvPayTotalConfig>
{
    public string Name;
}
