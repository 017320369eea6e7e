using Assets.Scripts.Core.Player;

namespace Assets.Scripts.Core.Skill
{
    /// <summary>
    /// One skill of a player in battle: its damage rate from the role's skill level, and whether
    /// its damage frame has been cast in the current animation.
    /// </summary>
    public class BaseSkillData
    {
        /// <summary>
        /// GameConfigConfig row: damage percent each skill level adds.
        /// </summary>
        public const int RatePerLevelConfig = 4001;

        private readonly BasePlayer _player;

        public readonly int SkillId;

        public float DamageRate = 1f;

        public bool IsCast;

        public BaseSkillData(int skillId, BasePlayer player)
        {
            SkillId = skillId;
            _player = player;
            UpdateSkillLevel();
        }

        /// <summary>
        /// Slots 4 to 8 are the role's five skills; the basic attacks keep a rate of 1.
        /// </summary>
        public void UpdateSkillLevel()
        {
            int index = SkillId % 100 - 4;
            if (index >= 0 && index < _player.RoleData.SkillsLevel.Length)
            {
                DamageRate = 1f + _player.RoleData.SkillsLevel[index] * GameConfigConfig.Get(RatePerLevelConfig).Value * 0.01f;
            }
        }
    }
}
