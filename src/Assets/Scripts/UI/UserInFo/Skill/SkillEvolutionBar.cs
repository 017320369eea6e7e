using System;
using UnityEngine;

namespace Assets.Scripts.UI.UserInFo.Skill
{
    /// <summary>
    /// One evolution stage of a skill.
    /// </summary>
    public class SkillEvolutionBar : MonoBehaviour
    {
        public void Init(int index, int playerLevel, SkillAdaptConfig adaptConfig, SkillConfig skillConfig, int value)
        {
            throw new NotImplementedException();
        }
    }
}
