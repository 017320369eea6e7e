/*
 * Init rebuilds the PvP attribute from roleData.SpecialRings by position, so SpecialRings needs at
 * least four entries. Each nonzero id becomes an Equipment whose Config.Attr is read as type/value
 * pairs. Shield values go into MaxShield and every other type goes through AddEquipAttribute. The
 * attribute and the ring array are made once and are zeroed and refilled on every later Init.
 */
using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Items;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// A role's four special rings and the PvP attribute and shield they add up to.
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
            PvPAttribute.ResetValue(0, 0, 0, 0, 0, 0, 0);
            // The shield total restarts here too, so that rings from a past Init don't add to it.
            PvPAttribute.MaxShield = 0;
            for (int i = 0; i < Rings.Length; i++)
            {
                int id = roleData.SpecialRings[i];
                Rings[i] = id == 0 ? null : (Equipment)ItemTransformer.TransformItem(ItemTransformer.EquipmentType, id, 1);
                // Empty slots skip the loop, and an odd last entry has no value and is left out.
                // Two rings with Shield 100 each give MaxShield 200.
                for (int j = 0; id != 0 && j + 1 < Rings[i].Config.Attr.Length; j += 2)
                {
                    AttributeType type = (AttributeType)Rings[i].Config.Attr[j];
                    if (type == AttributeType.Shield)
                    {
                        PvPAttribute.MaxShield += Rings[i].Config.Attr[j + 1];
                    }
                    else
                    {
                        PvPAttribute.AddEquipAttribute(type, Rings[i].Config.Attr[j + 1]);
                    }
                }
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
