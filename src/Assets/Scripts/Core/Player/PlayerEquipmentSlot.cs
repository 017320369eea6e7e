using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// A role's worn equipment and the attribute it adds.
    /// </summary>
    public class PlayerEquipmentSlot
    {
        public CombatAttribute EquipAttribute;

        public event Action OnAttributeChange;

        public void Init(BasePlayerData playerData, RoleData roleData)
        {
            throw new NotImplementedException();
        }

        public void Recycle()
        {
            throw new NotImplementedException();
        }
    }
}
