using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Items;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// A role's four special rings and the PvP attribute they add.
    /// </summary>
    public class PlayerSpecialRingSlot
    {
        public PvPAttribute PvPAttribute;
        public Equipment[] Rings;

        public event Action OnAttributeChange;

        public void Init(RoleData roleData)
        {
            throw new NotImplementedException();
        }

        public void Recycle()
        {
            throw new NotImplementedException();
        }
    }
}
