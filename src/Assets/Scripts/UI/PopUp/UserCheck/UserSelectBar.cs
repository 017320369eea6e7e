/*
 * Role strip of the user check form. It reads the form's PlayerData and _players, sets one
 * UseRoleIcon per role and tracks CurrentPlayer. The icons call OnRoleChange, which finds the
 * player by occupation, updates the occupation name and raises OnSelectRoleChange for the form.
 * InitSelectBar must run first, because it finds the parent form that every other method reads.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Player;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.PopUp.UserCheck
{
    /// <summary>
    /// 玩家查看 - 角色选择bar
    /// </summary>
    public class UserSelectBar : MonoBehaviour
    {
        /// <summary>
        /// 角色名
        /// </summary>
        [Space(5)]
        [SerializeField]
        private Text _roleOccuptionText;

        /// <summary>
        /// 角色Hub下
        /// </summary>
        [Space(5)]
        [SerializeField]
        private List<UseRoleIcon> _roleIcons;

        public event Action<Occupation> OnSelectRoleChange;

        private UIUserCheckForm uiUserCheckForm;

        [HideInInspector]
        public BasePlayer CurrentPlayer;

        public void InitSelectBar()
        {
            uiUserCheckForm = GetComponentInParent<UIUserCheckForm>();

            RefreshRoleIcons();
            ResetBar();
        }

        /// <summary>
        /// 刷新角色Icon
        /// </summary>
        public void RefreshRoleIcons()
        {
            // Icons past the role count are set to None. With two roles and three icons, the third
            // icon becomes unclickable.
            var roleCount = uiUserCheckForm.PlayerData.RolesData.Count;
            for (var i = 0; i < _roleIcons.Count; i++)
            {
                if (i < roleCount)
                {
                    _roleIcons[i].Init(uiUserCheckForm.PlayerData.RolesData[i].RoleOccupation);
                }
                else
                {
                    _roleIcons[i].Init(Occupation.None);
                }
            }
        }

        public void ResetBar()
        {
            // The first player is chosen before the click, so the click's OnRoleChange sees the
            // same occupation and returns without raising the event.
            CurrentPlayer = uiUserCheckForm._players[0];
            _roleIcons[0].SetAsStartRole();
            UpdateOccuptionText();
        }

        public void OnRoleChange(Occupation occupation)
        {
            // Reselecting the current occupation does nothing, so no duplicate event reaches the
            // form.
            if (CurrentPlayer != null && CurrentPlayer.RoleOccupation == occupation)
            {
                return;
            }
            // The matching RolesData index selects from _players, which relies on both lists
            // sharing one order. If no role matches, CurrentPlayer keeps its value while the text
            // update and the event still run.
            for (var i = 0; i < uiUserCheckForm.PlayerData.RolesData.Count; i++)
            {
                if (uiUserCheckForm.PlayerData.RolesData[i].RoleOccupation == occupation)
                {
                    CurrentPlayer = uiUserCheckForm._players[i];
                    break;
                }
            }

            UpdateOccuptionText();

            if (OnSelectRoleChange != null)
                OnSelectRoleChange(occupation);
        }

        private void UpdateOccuptionText()
        {
            _roleOccuptionText.text = RoleClassConfig.Get((int)CurrentPlayer.RoleOccupation).Name;
        }
    }
}
