/// <summary>
/// A wing row.
/// </summary>
public class ForgeWingConfig : ConfigTable<ForgeWingConfig>
{
    public long Hp;
    public int Atk;
    public int Def;
}
