using Assets.Scripts.General;
using Assets.Scripts.UI.ModelStage;
using Assets.Scripts.UI.PopUp.UserCheck;
using UnityEngine;

namespace Assets.Scripts.UI.UserInFo
{
    /// <summary>
    /// Role tab of the player inspect form, with the selected role's model on the stage.
    /// </summary>
    public class UserRole : MonoBehaviour
    {
        public void ShowRoleUI(UserSelectBar selectBar)
        {
            gameObject.SetActive(true);
            MonoBehaviourSingleton<ModelMaker>.Instance.ShowModel(selectBar.CurrentPlayer.RoleOccupation);
        }

        /// <summary>
        /// Hides the tab; the model stays.
        /// </summary>
        public void CloseUI()
        {
            gameObject.SetActive(false);
        }
    }
}
