/// <summary>
/// A Wizard level attribute row.
/// </summary>
public class RoleAttribute2Config : ConfigTable<RoleAttribute2Config>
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
