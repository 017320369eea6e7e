namespace Assets.Scripts.Core.Buffs.Base
{
    /// <summary>
    /// A buff that a fighter's BuffContainer holds until its time runs out.
    /// </summary>
    public class BaseBuff
    {
        /// <summary>
        /// Seconds left.
        /// </summary>
        public float Time;

        public bool IsInvincible;
    }
}
