/*
 * Player damage that adds PvPAttribute attack and defence to the base ComAtt values; Recycle hands
 * it back to DamageManager.
 */
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Core.Damage
{
    public class PlayerDamage : BaseDamage
    {
        public PvPAttribute PvPAttribute;

        public PlayerDamage(int i, PvPAttribute pvPAttribute) : base(i)
        {
            Reset(pvPAttribute);
        }

        /// <summary>
        /// Sets only the PvP attribute, separately from the base Reset, and returns this so the
        /// call can be chained.
        /// </summary>
        public PlayerDamage Reset(PvPAttribute pvPAttribute)
        {
            PvPAttribute = pvPAttribute;
            return this;
        }

        public override void Recycle()
        {
            DamageManager.Instance.RecycleDamage(this);
        }

        /// <summary>
        /// Each part is cast to int and then added, so ComAtt.Atk 100 with PvPAttribute.Atk 20
        /// gives 120.
        /// </summary>
        public override int GetAttack()
        {
            return (int)ComAtt.Atk + (int)PvPAttribute.Atk;
        }

        public override int GetDefance()
        {
            return (int)ComAtt.Def + (int)PvPAttribute.Def;

        }
    }
}
