/*
 * Keeps a fighter's timed buffs, counts them down each frame and recomputes the invincible flag
 * whenever the set changes. Update, AddBuff and ClearBuff each end in Refresh when the list
 * changed, and Refresh raises OnAttributeBuffChange so listeners can reread the container. Update
 * has to be called once per frame, since it subtracts Unity's frame delta from every buff's Time.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Buffs.Base;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Buffs
{
    /// <summary>
    /// The buffs on one fighter and the bonuses they add up to; buffs run out with the frames.
    /// </summary>
    public class BuffContainer
    {
        /// <summary>
        /// The same BaseBuff instance added twice sits in the list twice, and its Time is then
        /// reduced twice per frame.
        /// </summary>
        private readonly List<BaseBuff> _buffs = new List<BaseBuff>();

        public float DamageBonus;
        public float DexAddition;
        public float AgiAddition;
        public float CrtAddition;
        public float CrtDefAddition;
        /// <summary>
        /// These two start at 1, while the additive bonuses above start at 0.
        /// </summary>
        public float DamageAddition = 1;
        public float ReductionAddition = 1;
        /// <summary>
        /// Taken from the shared pool when the container is built.
        /// </summary>
        public CombatAttribute BuffAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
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
            int count = _buffs.Count;
            // Walks backwards so RemoveAt does not shift entries not yet visited; count is kept to
            // tell afterwards whether anything expired.
            for (int i = count - 1; i >= 0; i--)
            {
                _buffs[i].Time -= UnityEngine.Time.deltaTime;
                // A buff reaching exactly 0 also expires; e.g. Time 0.01 with a 0.016 s frame
                // drops to -0.006 and is removed that frame.
                if (_buffs[i].Time <= 0)
                {
                    _buffs.RemoveAt(i);
                }
            }
            if (_buffs.Count != count)
            {
                Refresh();
            }
        }

        public void AddBuff(BaseBuff buff)
        {
            _buffs.Add(buff);
            Refresh();
        }

        public void ClearBuff()
        {
            // Only refreshes when something was removed, so listeners are not called for an
            // already empty container.
            if (_buffs.Count > 0)
            {
                _buffs.Clear();
                Refresh();
            }
        }

        public bool HasBuff()
        {
            return _buffs.Count > 0;
        }

        private void Refresh()
        {
            // True while any remaining buff is invincible; with no buffs left it becomes false.
            IsInvincible = _buffs.Exists(buff => buff.IsInvincible);
            if (OnAttributeBuffChange != null)
            {
                OnAttributeBuffChange();
            }
        }
    }
}
