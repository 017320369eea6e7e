/*
 * Reusable row showing one player's avatar, frame, level and name, VIP level and formatted power,
 * filled from a JSON array or from explicit values. Each Init reactivates the row if needed and
 * rebinds its Button so that a click requests that player's data from the server. Input on the top
 * popup form is off while the request is pending. The callback turns it back on and then opens the
 * user check form or shows a failure tip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using LitJson;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Data;
using Assets.Scripts.UI.Asynchronous;
using Assets.Scripts.General;
using Assets.Scripts.Tools;
using Assets.Scripts.UI.Event;
using Assets.Scripts.UI.Tips;


namespace Assets.Scripts.UI.Base
{
    public class BaseRoleBar : MonoBehaviour
    {
        [SerializeField]
        private AsynchronousImage _avatarImage;
        [SerializeField]
        private AsynchronousImage _playerFrameImage;
        [SerializeField]
        private Text _nameAndLevelText;
        [SerializeField]
        private Text _combatePowerText;
        [SerializeField]
        private Text _vipText;
        [SerializeField]
        private GameObject _vipGameObject;

        /// <summary>
        /// The click handler reads this when it fires, so the request uses the id from the latest
        /// Init.
        /// </summary>
        protected int PlayerId;
        private Button _selfButton;

        public virtual void Init(JsonData jsonData)
        {
            //0:level, 1:name, 2:viplevel, 3:base_cap, 4:avatar, 5:id
            Init(jsonData[1].ToString(), (int)jsonData[0], (int)jsonData[2], long.Parse(jsonData[3].ToJson()), (int)jsonData[4], (int)jsonData[5]);
        }


        public virtual void Init(string playerName, int level, int vipLevel, long value, int avatarId, int playerId)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            // A level above 9999 carries an order. For level 30025, order is 3 and 25 is formatted
            // with StringOrderLv. For level 85, order is 0 and "85" is printed.
            int order = level / 10000;
            _nameAndLevelText.text = string.Format(GameConst.StringLevelAndNameModel, order > 0 ? string.Format(GameConst.StringOrderLv, order, level % 10000) : level.ToString(), playerName);
            if (vipLevel > 0)
            {
                _vipGameObject.SetActive(true);
                _vipText.text = vipLevel.ToString();
            }
            else
            {
                _vipGameObject.SetActive(false);
            }
            _combatePowerText.text = NumberFormater.FormatNumber(value);

            // The same avatarId feeds both the avatar lookup and the frame lookup, through
            // PlayerData's GetPlayerAvatarId and GetPlayerFrameId.
            _avatarImage.SetImage(SetHeadConfig.Get(MonoBehaviourSingleton<DataManager>.Instance.PlayerData.GetPlayerAvatarId(avatarId)).Icon);
            _playerFrameImage.SetImage(SetHeadBoxConfig.Get(MonoBehaviourSingleton<DataManager>.Instance.PlayerData.GetPlayerFrameId(avatarId)).Icon);

            PlayerId = playerId;

            RegisterSelfClick();
        }

        public void RegisterSelfClick()
        {
            _selfButton = GetComponent<Button>();
            if (_selfButton != null)
            {
                // Any EventTriggerListener here is switched off. RemoveAllListeners clears
                // listeners added from code, so repeated Init calls leave one request handler.
                EventTriggerListener eventTriggerListener = GetComponent<EventTriggerListener>();
                if (eventTriggerListener != null)
                {
                    eventTriggerListener.enabled = false;
                }

                _selfButton.onClick.RemoveAllListeners();
                _selfButton.onClick.AddListener(() => 
                {
                       MonoBehaviourSingleton<UIManager>.Instance.GetTopPopUpForm().DisableFormTouch();
                       ConnectServer.Instance.GetOtherUsetData(PlayerId, GetUserDataBack);
                });
            }   
        }

        /// <summary>
        /// 查看布阵
        /// </summary>
        public virtual void View()
        { }

        public virtual void Click()
        {
        }


        private void GetUserDataBack(int code, JsonData jsonStr)
        {
            MonoBehaviourSingleton<UIManager>.Instance.GetTopPopUpForm().EnableFormTouch();

            // Input was restored on the first line, so it comes back whether the request fails or
            // succeeds.
            if (code != 0)
            {
                Debug.LogError(code);
                return;
            }
            if (jsonStr != null)
            {
                MonoBehaviourSingleton<UIManager>.Instance.ShowForm(UIFormId.UIUserCheckForm, jsonStr);
            }
            else
            {
                MonoBehaviourSingleton<TipControl>.Instance.Tip_One("获取玩家数据失败，请稍后再试", true);
                return;
            }
        }
    }
}
