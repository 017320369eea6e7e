/// <summary>
/// A notice row.
/// </summary>
public class PresetNoticeConfig : ConfigTable<PresetNoticeConfig>
{
    public string Content;
    public int ActvSite;
}
