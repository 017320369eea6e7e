using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;

namespace Assets.Scripts.Core.Buffs
{
    /// <summary>
    /// The overlord's bonus on a role's base attribute: the percent of GameConfigConfig 2402 on
    /// every value.
    /// </summary>
    public class OverlordAttributeBuff
    {
        private float _rate;

        public void Init(RoleData roleData)
        {
            _rate = GameConfigConfig.Get(2402).Value * 0.01f;
        }

        public void DotBuff(ref CombatAttribute attribute)
        {
            CombatAttribute result = attribute * (1 + _rate);
            attribute.Recycle();
            attribute = result;
        }
    }
}
