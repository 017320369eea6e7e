/// <summary>
/// A reincarnation level row.
/// </summary>
public class RebornConfig : ConfigTable<RebornConfig>
{
    public int TopStreng;
    public int TopStar;
    public int TopGem;
    public int TopWing;
    public int TopSkill;
    public int StandLv;
    public float[] StandLvList;
    public float StandLvPer;
    public int[] Data;
}
