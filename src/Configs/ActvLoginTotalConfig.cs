/// <summary>
/// A total-login activity row.
/// </summary>
public class ActvLoginTotalConfig : ConfigTable<ActvLoginTotalConfig>
{
    public string Name;
}
