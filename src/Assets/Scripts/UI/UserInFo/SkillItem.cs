using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using Assets.Scripts.Tools;
using Assets.Scripts.UI.Forms.Skill;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.UserInFo
{
    /// <summary>
    /// One skill row of the skill forms: icon, level, gold of the next level, lock.
    /// </summary>
    public class SkillItem : MonoBehaviour
    {
        [HideInInspector]
        public int SkillId;

        public GameObject skillAnimation;

        [SerializeField]
        private Image _icon;

        [SerializeField]
        private Text _levelText;

        [SerializeField]
        private Text _costText;

        [SerializeField]
        private GameObject _lock;

        /// <summary>
        /// The config's skill on the player's role of the occupation; locked if there is no such role.
        /// </summary>
        public void InitSkill(int index, int occupation, int playerLevel, SkillConfig skillConfig)
        {
            int slot = skillConfig.Id % 100 - 4;
            RoleData roleData;
            MonoBehaviourSingleton<DataManager>.Instance.PlayerData.RoleDatasWithOccuption.TryGetValue((Occupation)occupation, out roleData);
            InitSkillUI(slot + 1, roleData == null ? (short)0 : (short)roleData.SkillsLevel[slot], roleData == null ? (byte)0 : (byte)roleData.SkillsEvolution[slot], skillConfig);
        }

        /// <summary>
        /// Level 0 is a locked skill; evolutions show after the level.
        /// </summary>
        public void InitSkillUI(int skillId, short level, byte evolution, SkillConfig skillConfig)
        {
            SkillId = skillId;
            _icon.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetSprite(skillConfig.Id);
            _lock.SetActive(level == 0);
            _levelText.text = level == 0 ? GameConst.StringSkillNotOpen : level + GameConst.StringLevel + (evolution > 0 ? " +" + evolution : string.Empty);
            _costText.text = level == 0 ? string.Empty : NumberFormater.FormatNumber((ulong)SkillUpgradeConfig.Get(level).Gold);
        }

        /// <summary>
        /// The upgrade button's click, set on the prefab's button.
        /// </summary>
        public void UpgradeOnClick()
        {
            GetComponentInParent<UISkillForm>().SkillUpgradeOnClick(this);
        }
    }
}
