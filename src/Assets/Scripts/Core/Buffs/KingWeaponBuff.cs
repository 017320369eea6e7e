using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;

namespace Assets.Scripts.Core.Buffs
{
    /// <summary>
    /// The king weapon's bonus on a role's base attribute: each level adds the percent of
    /// GameConfigConfig 2401 to every value.
    /// </summary>
    public class KingWeaponBuff
    {
        private float _rate;

        public void Init(RoleData roleData)
        {
            _rate = roleData.KingWeaponLevel * GameConfigConfig.Get(2401).Value * 0.01f;
        }

        public void DotBuff(ref CombatAttribute attribute)
        {
            CombatAttribute result = attribute * (1 + _rate);
            attribute.Recycle();
            attribute = result;
        }
    }
}
