using System;
using Assets.Scripts.Core.Buffs.Base;

namespace Assets.Scripts.Core.Pools
{
    /// <summary>
    /// Hands out pooled buffs.
    /// </summary>
    public class BuffPool
    {
        public BaseBuff GetInvincibleBuff(int time)
        {
            throw new NotImplementedException();
        }
    }
}
