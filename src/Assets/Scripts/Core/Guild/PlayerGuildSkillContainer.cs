using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;

namespace Assets.Scripts.Core.Guild
{
    /// <summary>
    /// The guild skills' bonus on one role's base attribute: while in a guild, each skill level
    /// adds its config's Rate in percent to every value.
    /// </summary>
    public class PlayerGuildSkillContainer
    {
        private BasePlayerData _playerData;
        private float _rate;

        public void Init(BasePlayerData playerData, RoleData roleData)
        {
            _playerData = playerData;
            RefresAttribute();
        }

        public void Recycle()
        {
            _playerData = null;
            _rate = 0;
        }

        public void RefresAttribute()
        {
            _rate = 0;
            if (_playerData.IsInGuild)
            {
                foreach (var skill in _playerData.GuildSkillData)
                {
                    _rate += (int)skill.Value * GuildSkillConfig.Get((int)skill.Key).Rate * 0.01f;
                }
            }
        }

        public void DotAttribute(ref CombatAttribute attribute)
        {
            CombatAttribute result = attribute * (1 + _rate);
            attribute.Recycle();
            attribute = result;
        }
    }
}
