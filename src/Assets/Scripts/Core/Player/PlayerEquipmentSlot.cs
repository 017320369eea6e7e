using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// A role's worn equipment and the attribute it adds; the player data names no worn
    /// equipment, so the attribute starts at zero.
    /// </summary>
    public class PlayerEquipmentSlot
    {
        public CombatAttribute EquipAttribute;

        public event Action OnAttributeChange;

        public void Init(BasePlayerData playerData, RoleData roleData)
        {
            if (EquipAttribute == null)
            {
                EquipAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            }
        }

        /// <summary>
        /// Gives the attribute back to its pool and drops the listeners, for the next Init.
        /// </summary>
        public void Recycle()
        {
            SingletonObject<CombatAttributePool>.Instance.RecycleCombateAttribute(EquipAttribute);
            EquipAttribute = null;
            OnAttributeChange = null;
        }
    }
}
