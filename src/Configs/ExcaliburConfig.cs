/// <summary>
/// An Excalibur row.
/// </summary>
public class ExcaliburConfig : ConfigTable<ExcaliburConfig>
{
    public string[] Name;
}
