using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;

namespace Assets.Scripts.Core.Pet
{
    /// <summary>
    /// A player's active pets and the attribute they add.
    /// </summary>
    public class PetContainer
    {
        public CombatAttribute PetCombatAttribute;

        public event Action OnPetCombateAttributeChanged;

        public void Init(BasePlayerData playerData)
        {
            throw new NotImplementedException();
        }
    }
}
