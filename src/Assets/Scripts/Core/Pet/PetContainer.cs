using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Pet
{
    /// <summary>
    /// A player's active pets and the attribute they add; the pet configs give no stats, so it
    /// stays zero.
    /// </summary>
    public class PetContainer
    {
        public CombatAttribute PetCombatAttribute;

        public event Action OnPetCombateAttributeChanged;

        public void Init(BasePlayerData playerData)
        {
            if (PetCombatAttribute == null)
            {
                PetCombatAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            }
        }
    }
}
