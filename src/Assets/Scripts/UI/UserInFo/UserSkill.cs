using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using Assets.Scripts.UI.ModelStage;
using Assets.Scripts.UI.PopUp.UserCheck;
using UnityEngine;

namespace Assets.Scripts.UI.UserInFo
{
    /// <summary>
    /// Skill tab of the player inspect form: the selected role's skills, one item per slot, as
    /// the skill form shows them.
    /// </summary>
    public class UserSkill : MonoBehaviour
    {
        [SerializeField]
        private SkillItem[] _skillItems;

        public void ShowSkill(UserSelectBar selectBar)
        {
            gameObject.SetActive(true);
            BasePlayer player = selectBar.CurrentPlayer;
            MonoBehaviourSingleton<ModelMaker>.Instance.ShowModel(player.RoleOccupation);
            for (int i = 0; i < _skillItems.Length; i++)
            {
                _skillItems[i].InitSkillUI(i + 1, player.RoleData.SkillsLevel[i], player.RoleData.SkillsEvolution[i], SkillConfig.Get(player.GetSkillId(i + 1)));
            }
        }
    }
}
