/// <summary>
/// A title row.
/// </summary>
public class ItemTitleConfig : ConfigTable<ItemTitleConfig>
{
    public int[] Attr;
    public int[] AttrAdd;
}
