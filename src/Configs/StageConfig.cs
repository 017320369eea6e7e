/// <summary>
/// A stage row.
/// </summary>
public class StageConfig : ConfigTable<StageConfig>
{
}
