using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;

namespace Assets.Scripts.Core.Buffs
{
    /// <summary>
    /// The overlord's bonus on a role's base attribute.
    /// </summary>
    public class OverlordAttributeBuff
    {
        public void Init(RoleData roleData)
        {
            throw new NotImplementedException();
        }

        public void DotBuff(ref CombatAttribute attribute)
        {
            throw new NotImplementedException();
        }
    }
}
