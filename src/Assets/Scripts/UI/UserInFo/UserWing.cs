using System;
using Assets.Scripts.Core.Data;
using UnityEngine;

namespace Assets.Scripts.UI.UserInFo
{
    /// <summary>
    /// Wing tab of the player inspect form.
    /// </summary>
    public class UserWing : MonoBehaviour
    {
        public void ShowWing(RoleData roleData)
        {
            throw new NotImplementedException();
        }

        public void CloseUserWing()
        {
            throw new NotImplementedException();
        }
    }
}
