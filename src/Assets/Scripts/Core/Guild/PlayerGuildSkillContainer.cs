using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;

namespace Assets.Scripts.Core.Guild
{
    /// <summary>
    /// The guild skills' bonus on one role's base attribute.
    /// </summary>
    public class PlayerGuildSkillContainer
    {
        public void Init(BasePlayerData playerData, RoleData roleData)
        {
            throw new NotImplementedException();
        }

        public void Recycle()
        {
            throw new NotImplementedException();
        }

        public void RefresAttribute()
        {
            throw new NotImplementedException();
        }

        public void DotAttribute(ref CombatAttribute attribute)
        {
            throw new NotImplementedException();
        }
    }
}
