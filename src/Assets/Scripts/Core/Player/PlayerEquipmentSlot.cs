using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// A role's worn equipment and the attribute it adds; the player data names no worn
    /// equipment, so the attribute starts at zero until Equip.
    /// </summary>
    public class PlayerEquipmentSlot
    {
        public CombatAttribute EquipAttribute;
        public Equipment WornEquipment;

        public event Action OnAttributeChange;

        public void Init(BasePlayerData playerData, RoleData roleData)
        {
            if (EquipAttribute == null)
            {
                EquipAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            }
        }

        /// <summary>
        /// Wears the equipment in place of the worn one; the attribute becomes its attributes.
        /// </summary>
        public void Equip(Equipment equipment)
        {
            WornEquipment = equipment;
            EquipAttribute.ResetValue(equipment.Config.Attr);
            if (OnAttributeChange != null)
            {
                OnAttributeChange();
            }
        }

        /// <summary>
        /// Gives the attribute back to its pool and drops the listeners, for the next Init.
        /// </summary>
        public void Recycle()
        {
            SingletonObject<CombatAttributePool>.Instance.RecycleCombateAttribute(EquipAttribute);
            EquipAttribute = null;
            WornEquipment = null;
            OnAttributeChange = null;
        }
    }
}
