using Assets.Scripts.Core.Damage;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// Something that can be hit.
    /// </summary>
    public interface IDamageable
    {
        bool IsAlive();

        void TakeDamage(BaseDamage damage);
    }
}
