/// <summary>
/// A level attribute row, as each occupation's table holds them.
/// </summary>
public abstract class RoleAttributeRow<T> : ConfigTable<T> where T : RoleAttributeRow<T>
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
