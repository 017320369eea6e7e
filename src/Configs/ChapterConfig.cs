/// <summary>
/// A chapter row.
/// </summary>
public class ChapterConfig : ConfigTable<ChapterConfig>
{
    public string MapName;
}
