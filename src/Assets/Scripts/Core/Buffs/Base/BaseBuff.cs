namespace Assets.Scripts.Core.Buffs.Base
{
    /// <summary>
    /// A buff that a fighter's BuffContainer holds.
    /// </summary>
    public class BaseBuff
    {
    }
}
