using System;
using Assets.Scripts.Core.Data;
using UnityEngine;

namespace Assets.Scripts.UI.UserInFo
{
    /// <summary>
    /// Trump tab of the player inspect form.
    /// </summary>
    public class UserTrump : MonoBehaviour
    {
        public void Init()
        {
            throw new NotImplementedException();
        }

        public void Recycle()
        {
            throw new NotImplementedException();
        }

        public void InitSummary(RoleData roleData)
        {
            throw new NotImplementedException();
        }
    }
}
