/*
 * Base for countdown forms that show the local player and the opponent side by side. On show,
 * after the base countdown setup, the player's avatar, frame, level-prefixed name and combat power
 * come from DataManager and PlayerController. The opponent is the enemy captain in 5v5 mode and
 * the single enemy player otherwise. If PkManager returns null, the rival widgets keep whatever
 * they showed before.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI.Asynchronous;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Core.Data;

namespace Assets.Scripts.UI.Base
{
    public abstract class BasePvPEndCountTimeForm : BaseCountTimeForm
    {
        [SerializeField, Space(10)]
        private AsynchronousImage _playerAvatarImage;
        [SerializeField]
        private AsynchronousImage _playerFrameImage;
        [SerializeField]
        private Text _playerLevelAndNameText;
        [SerializeField]
        private Text _playerCombatePowerText;

        [SerializeField]
        private AsynchronousImage _rivalAvatarImage;
        [SerializeField]
        private AsynchronousImage _rivalFrameImage;
        [SerializeField]
        private Text _rivalLevelAndNameText;
        [SerializeField]
        private Text _rivalCombatePowerText;

        public override void OnFormShow(params System.Object[] param)
        {
            base.OnFormShow(param);

            _playerAvatarImage.SetImage(SetHeadConfig.Get(MonoBehaviourSingleton<DataManager>.Instance.PlayerData.PlayerAvatarId).Icon);
            _playerFrameImage.SetImage(SetHeadBoxConfig.Get(MonoBehaviourSingleton<DataManager>.Instance.PlayerData.PlayerFrameId).Icon);
            // The level string sits inside a rich-text color tag and the plain name follows, so
            // only the level is colored.
            _playerLevelAndNameText.text = string.Format("<color=#EAB600FF>{0}</color>", MonoBehaviourSingleton<DataManager>.Instance.PlayerData.GetLevelString()) + MonoBehaviourSingleton<DataManager>.Instance.PlayerData.PlayerName;
            // The player's power is the live PlayerController value, while the rival's is the
            // ServerCombatPower reported by the server.
            _playerCombatePowerText.text = MonoBehaviourSingleton<PlayerController>.Instance.CombatPower.ToString();

            BasePlayerData captainData = null;
            if (MonoBehaviourSingleton<GameManager>.Instance.IsIn5V5Mode)
            {
                captainData = MonoBehaviourSingleton<PkManager>.Instance.GetEnemyCaptain();
            }
            else
            {
                captainData = MonoBehaviourSingleton<PkManager>.Instance.GetEnemyPlayerData();
            }
            if (captainData != null)
            {
                _rivalAvatarImage.SetImage(SetHeadConfig.Get(captainData.PlayerAvatarId).Icon);
                _rivalFrameImage.SetImage(SetHeadBoxConfig.Get(captainData.PlayerFrameId).Icon);
                _rivalLevelAndNameText.text = string.Format("<color=#EAB600FF>{0}</color>", captainData.GetLevelString()) + captainData.PlayerName;
                _rivalCombatePowerText.text = captainData.ServerCombatPower.ToString();
            }
        }
    }
}
