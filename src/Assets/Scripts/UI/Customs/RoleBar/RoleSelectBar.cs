using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Customs.RoleBar
{
    /// <summary>
    /// Role selector of the player's own characters: a button per character, each with a "RedDot"
    /// child for a skill that can be upgraded.
    /// </summary>
    public class RoleSelectBar : MonoBehaviour
    {
        [SerializeField]
        private Button[] _roleButtons;

        private List<BasePlayer> _players;

        public event Action<Occupation> OnSelectRoleChange;

        [HideInInspector]
        public BasePlayer CurrentPlayer;

        /// <summary>
        /// Shows a button per character and selects the one of the occupation, the first for None.
        /// </summary>
        public void ResetBar(Occupation occupation)
        {
            _players = MonoBehaviourSingleton<PlayerController>.Instance.GetPlayers();
            for (int i = 0; i < _roleButtons.Length; i++)
            {
                _roleButtons[i].gameObject.SetActive(i < _players.Count);
            }
            CurrentPlayer = _players.Find(player => player.RoleOccupation == occupation);
            if (CurrentPlayer == null)
            {
                CurrentPlayer = _players[0];
            }
        }

        /// <summary>
        /// A click on a character's button selects it; the current one is ignored.
        /// </summary>
        public void OnRoleClick(GameObject button)
        {
            int index = Array.FindIndex(_roleButtons, roleButton => roleButton.gameObject == button);
            if (index < 0 || _players[index] == CurrentPlayer)
            {
                return;
            }
            CurrentPlayer = _players[index];
            if (OnSelectRoleChange != null)
            {
                OnSelectRoleChange(CurrentPlayer.RoleOccupation);
            }
        }

        public void RefreshSkillDot()
        {
            for (int i = 0; i < _players.Count; i++)
            {
                _roleButtons[i].transform.Find("RedDot").gameObject.SetActive(CanUpgradeSkill(_players[i].RoleData));
            }
        }

        /// <summary>
        /// True when an unlocked skill is below the cap (as UISkillForm sets it) and its next level
        /// is affordable.
        /// </summary>
        private static bool CanUpgradeSkill(RoleData roleData)
        {
            PlayerServerData player = MonoBehaviourSingleton<DataManager>.Instance.PlayerData;
            int topSkill = RebornConfig.Get((int)player.ReincarnationLevel).TopSkill;
            int maxLevel = player.IsReincarnation ? topSkill : Mathf.Min(topSkill, (int)player.PlayerLevel);
            for (int i = 0; i < roleData.SkillsLevel.Length; i++)
            {
                short level = roleData.SkillsLevel[i];
                if (level > 0 && level < maxLevel && MonoBehaviourSingleton<InventoryManager>.Instance.IsTokenEnough(9001, (ulong)SkillUpgradeConfig.Get(level).Gold))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
