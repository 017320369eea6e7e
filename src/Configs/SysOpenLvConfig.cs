/// <summary>
/// A feature unlock row.
/// </summary>
public class SysOpenLvConfig : ConfigTable<SysOpenLvConfig>
{
    public int CtrlType;
    public int Pos;
}
