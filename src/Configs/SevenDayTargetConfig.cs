/// <summary>
/// A seven-day target row.
/// </summary>
public class SevenDayTargetConfig : ConfigTable<SevenDayTargetConfig>
{
    public string ThemeName;
}
