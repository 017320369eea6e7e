/// <summary>
/// A consume activity row.
/// </summary>
public class ActvConsumeConfig : ConfigTable<ActvConsumeConfig>
{
    public string Name;
}
