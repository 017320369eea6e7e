using System;
using UnityEngine;

namespace Assets.Scripts.UI.UserInFo
{
    /// <summary>
    /// One skill row of the skill forms.
    /// </summary>
    public class SkillItem : MonoBehaviour
    {
        [HideInInspector]
        public int SkillId;

        public GameObject skillAnimation;

        public void InitSkill(int index, int occupation, int playerLevel, SkillConfig skillConfig)
        {
            throw new NotImplementedException();
        }

        public void InitSkillUI(int skillId, short level, byte evolution, SkillConfig skillConfig)
        {
            throw new NotImplementedException();
        }
    }
}
