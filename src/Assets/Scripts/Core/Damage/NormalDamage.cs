/*
 * Plain damage with no extra attack or defence terms; Recycle hands it to
 * DamageManager.Instance.RecycleDamage.
 */
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Core.Damage
{
    public class NormalDamage : BaseDamage
    {
        public NormalDamage(int i) : base(i)
        {
        }

        public override void Recycle()
        {
            DamageManager.Instance.RecycleDamage(this);
        }
    }
}
