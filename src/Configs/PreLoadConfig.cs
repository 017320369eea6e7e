/// <summary>
/// A preloaded bundle row.
/// </summary>
public class PreLoadConfig : ConfigTable<PreLoadConfig>
{
    public string Path;
}
