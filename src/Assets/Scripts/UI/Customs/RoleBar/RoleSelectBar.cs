using System;
using Assets.Scripts.Core.Player;
using UnityEngine;

namespace Assets.Scripts.UI.Customs.RoleBar
{
    /// <summary>
    /// Role selector of the player's own characters.
    /// </summary>
    public class RoleSelectBar : MonoBehaviour
    {
        public event Action<Occupation> OnSelectRoleChange;

        [HideInInspector]
        public BasePlayer CurrentPlayer;

        public void ResetBar(Occupation occupation)
        {
            throw new NotImplementedException();
        }

        public void RefreshSkillDot()
        {
            throw new NotImplementedException();
        }
    }
}
