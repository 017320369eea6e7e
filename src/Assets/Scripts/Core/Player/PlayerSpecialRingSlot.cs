using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Items;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// A role's four special rings and the PvP attribute they add; the player data names no
    /// rings, so the slots start empty and the attribute at zero.
    /// </summary>
    public class PlayerSpecialRingSlot
    {
        public PvPAttribute PvPAttribute;
        public Equipment[] Rings;

        public event Action OnAttributeChange;

        public void Init(RoleData roleData)
        {
            if (PvPAttribute == null)
            {
                PvPAttribute = new PvPAttribute();
                Rings = new Equipment[4];
            }
        }

        /// <summary>
        /// Drops the listeners, for the next Init.
        /// </summary>
        public void Recycle()
        {
            OnAttributeChange = null;
        }
    }
}
