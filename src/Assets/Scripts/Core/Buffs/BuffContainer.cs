using System;
using Assets.Scripts.Core.Buffs.Base;
using Assets.Scripts.Core.Combat;

namespace Assets.Scripts.Core.Buffs
{
    /// <summary>
    /// The buffs on one fighter and the bonuses they add up to.
    /// </summary>
    public class BuffContainer
    {
        public float DamageBonus;
        public float DexAddition;
        public float AgiAddition;
        public float CrtAddition;
        public float CrtDefAddition;
        public float DamageAddition;
        public float ReductionAddition;
        public CombatAttribute BuffAttribute;
        public bool IsInvincible;

        public event Action OnAttributeBuffChange;
        public event Action OnDamageBonusBuffChange;
        public event Action OnDexAdditionBuffChange;
        public event Action OnAgiAdditionBuffChange;
        public event Action OnCrtAdditionBuffChange;
        public event Action OnCrtDefAdditionBuffChange;
        public event Action OnDamageAdditionBuffChange;
        public event Action OnReductionAdditionBuffChange;

        public void Update()
        {
            throw new NotImplementedException();
        }

        public void AddBuff(BaseBuff buff)
        {
            throw new NotImplementedException();
        }

        public void ClearBuff()
        {
            throw new NotImplementedException();
        }

        public bool HasBuff()
        {
            throw new NotImplementedException();
        }
    }
}
