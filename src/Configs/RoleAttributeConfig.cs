/// <summary>
/// A Warrior level attribute row.
/// </summary>
public class RoleAttributeConfig : ConfigTable<RoleAttributeConfig>
{
    public long Hp;
    public int Atk;
    public int Def;
    public int DexNum;
    public int AgiNum;
    public int CrtNum;
    public int CrtDefNum;
    public float Lcc;
    public float CrtDmg;
}
