using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;

namespace Assets.Scripts.Core.Skill
{
    /// <summary>
    /// A player's skills and their particles; BasePlayer shows it as PlayerSkill and PlayerSkills.
    /// </summary>
    public class PlayerSkillContainer
    {
        public void BindingSkillParticle(ParticleType particleType, PlayerSkillType skillType)
        {
            throw new NotImplementedException();
        }

        public void CastSkill(int skillId, IDamageable target)
        {
            throw new NotImplementedException();
        }

        public bool IsSkillEnd(int skillId)
        {
            throw new NotImplementedException();
        }

        public void ActiveSkillParicle(int index, bool active)
        {
            throw new NotImplementedException();
        }

        public void ResetSkill()
        {
            throw new NotImplementedException();
        }

        public BaseSkillData GetSkill(int skillId)
        {
            throw new NotImplementedException();
        }
    }
}
