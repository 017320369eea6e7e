using Assets.Scripts.Core.Buffs.Base;

namespace Assets.Scripts.Core.Pools
{
    /// <summary>
    /// Hands out buffs.
    /// </summary>
    public class BuffPool
    {
        /// <summary>
        /// A buff that makes its holder invincible for time seconds.
        /// </summary>
        public BaseBuff GetInvincibleBuff(int time)
        {
            return new BaseBuff { Time = time, IsInvincible = true };
        }
    }
}
