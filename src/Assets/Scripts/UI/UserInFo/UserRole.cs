using System;
using Assets.Scripts.UI.PopUp.UserCheck;
using UnityEngine;

namespace Assets.Scripts.UI.UserInFo
{
    /// <summary>
    /// Role tab of the player inspect form.
    /// </summary>
    public class UserRole : MonoBehaviour
    {
        public void ShowRoleUI(UserSelectBar selectBar)
        {
            throw new NotImplementedException();
        }

        public void CloseUI()
        {
            throw new NotImplementedException();
        }
    }
}
