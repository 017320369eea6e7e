/// <summary>
/// A WitchHunter level attribute row.
/// </summary>
public class RoleAttribute3Config : ConfigTable<RoleAttribute3Config>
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
