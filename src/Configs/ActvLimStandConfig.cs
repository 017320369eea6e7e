/// <summary>
/// A limited-time activity row.
/// </summary>
public class ActvLimStandConfig : ConfigTable<ActvLimStandConfig>
{
    public string Name;
}
