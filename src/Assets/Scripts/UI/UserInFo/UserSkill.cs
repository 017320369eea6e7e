using System;
using Assets.Scripts.UI.PopUp.UserCheck;
using UnityEngine;

namespace Assets.Scripts.UI.UserInFo
{
    /// <summary>
    /// Skill tab of the player inspect form.
    /// </summary>
    public class UserSkill : MonoBehaviour
    {
        public void ShowSkill(UserSelectBar selectBar)
        {
            throw new NotImplementedException();
        }
    }
}
