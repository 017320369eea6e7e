/// <summary>
/// A god suit row.
/// </summary>
public class GodSuitConfig : ConfigTable<GodSuitConfig>
{
    public int TaskID1;
    public int TaskID2;
    public int TaskID3;
    public int Class;
    public int OneKeyID;
    public int OneKeyNum;
    public string Name;
    public int[] Attr;
}
