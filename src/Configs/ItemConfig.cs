/// <summary>
/// An item row: tokens, materials and pieces; Class is the occupation that uses it, 0 none.
/// </summary>
public class ItemConfig : ConfigTable<ItemConfig>
{
    public string Name;
    public int Quality;
    public int Class;
}
