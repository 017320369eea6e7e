/// <summary>
/// A draw-card activity row.
/// </summary>
public class ActvDrawCardConfig : ConfigTable<ActvDrawCardConfig>
{
    public string Name;
}
