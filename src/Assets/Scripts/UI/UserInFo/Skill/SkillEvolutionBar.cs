using Assets.Scripts.General;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.UserInFo.Skill
{
    /// <summary>
    /// One evolution stage of a skill, active from the level the stage names.
    /// </summary>
    public class SkillEvolutionBar : MonoBehaviour
    {
        [SerializeField]
        private Text _stageText;

        [SerializeField]
        private Text _descText;

        /// <summary>
        /// Green once playerLevel reaches value; gray with the level that activates it before.
        /// </summary>
        public void Init(int index, int playerLevel, SkillAdaptConfig adaptConfig, SkillConfig skillConfig, int value)
        {
            string stage = string.Format(GameConst.StringOrder, index + 1);
            bool open = playerLevel >= value;
            _stageText.text = open ? stage + string.Format(GameConst.StringGreenContent, "(已激活)")
                : string.Format(GameConst.StringGrayContent, stage) + string.Format(GameConst.StringRedContent, string.Format(GameConst.StringUpgradeLvActive, value));
            _descText.text = open ? adaptConfig.Desc : string.Format(GameConst.StringGrayContent, adaptConfig.Desc);
        }
    }
}
