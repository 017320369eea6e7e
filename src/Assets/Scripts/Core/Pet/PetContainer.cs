using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Pet
{
    /// <summary>
    /// A player's active pets and the attribute they add: each pet's config Attr times its level.
    /// </summary>
    public class PetContainer
    {
        public CombatAttribute PetCombatAttribute;

        public event Action OnPetCombateAttributeChanged;

        /// <summary>
        /// Works the attribute out anew from the player's pets and tells the listeners.
        /// </summary>
        public void Init(BasePlayerData playerData)
        {
            if (PetCombatAttribute == null)
            {
                PetCombatAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            }
            PetCombatAttribute.ResetValue(0, 0, 0, 0, 0, 0, 0);
            foreach (int petId in playerData.ActivePetKeys)
            {
                RoleData.AddAttribute(PetCombatAttribute, PetConfig.Get(petId).Attr, playerData.PetData[petId]);
            }
            if (OnPetCombateAttributeChanged != null)
            {
                OnPetCombateAttributeChanged();
            }
        }
    }
}
