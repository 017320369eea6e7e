using System.Collections.Generic;
using Assets.Scripts.Core.Damage;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Skill
{
    /// <summary>
    /// A player's skills and their particles; BasePlayer shows it as PlayerSkill and PlayerSkills.
    /// </summary>
    public class PlayerSkillContainer
    {
        private readonly BasePlayer _player;

        private readonly Dictionary<int, BaseSkillData> _skills = new Dictionary<int, BaseSkillData>();

        /// <summary>
        /// Particle of each slot (skill id modulo 100).
        /// </summary>
        private readonly Dictionary<int, ParticleType> _particles = new Dictionary<int, ParticleType>();

        public PlayerSkillContainer(BasePlayer player)
        {
            _player = player;
        }

        public void BindingSkillParticle(ParticleType particleType, PlayerSkillType skillType)
        {
            _particles[(int)skillType % 100] = particleType;
        }

        /// <summary>
        /// The skill's damage frame: a hit at the skill's rate on a living target.
        /// </summary>
        public void CastSkill(int skillId, IDamageable target)
        {
            BaseSkillData skill = GetSkill(skillId);
            skill.IsCast = true;
            if (target != null && target.IsAlive())
            {
                BaseDamage damage = _player.GetDamage();
                damage.Reset(_player.MainPlayerStatus, _player.MainPlayerStatus.MainAttribute, (int)_player.PlayerData.PlayerLevel, null, skill.DamageRate);
                target.TakeDamage(damage);
                damage.Recycle();
            }
        }

        /// <summary>
        /// True when the skill's damage frame was cast; the skill is then ready for its next cast.
        /// </summary>
        public bool IsSkillEnd(int skillId)
        {
            BaseSkillData skill = GetSkill(skillId);
            bool isEnd = skill.IsCast;
            skill.IsCast = false;
            return isEnd;
        }

        /// <summary>
        /// Shows or hides the slot's particle on the player; a slot with no particle shows nothing.
        /// </summary>
        public void ActiveSkillParicle(int index, bool active)
        {
            ParticleType particleType;
            if (!_particles.TryGetValue(index, out particleType))
            {
                return;
            }
            if (active)
            {
                MonoBehaviourSingleton<ParticleManager>.Instance.ShowParticle(particleType, _player.CacheTransform.position, _player.CacheTransform);
            }
            else
            {
                MonoBehaviourSingleton<ParticleManager>.Instance.HideParticle(particleType, _player.CacheTransform);
            }
        }

        /// <summary>
        /// Drops the casts and the levels read so far and hides the particles.
        /// </summary>
        public void ResetSkill()
        {
            _skills.Clear();
            foreach (int index in _particles.Keys)
            {
                ActiveSkillParicle(index, false);
            }
        }

        public BaseSkillData GetSkill(int skillId)
        {
            BaseSkillData skill;
            if (!_skills.TryGetValue(skillId, out skill))
            {
                skill = new BaseSkillData(skillId, _player);
                _skills.Add(skillId, skill);
            }
            return skill;
        }
    }
}
