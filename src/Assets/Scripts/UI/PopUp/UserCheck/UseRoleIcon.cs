/*
 * Toggle for one role slot of UserSelectBar. Init sets the icon and whether the slot can be
 * clicked, and turning the toggle on forwards its occupation to the parent bar.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI.PopUp.UserCheck
{
    [RequireComponent(typeof(Toggle))]
	public class UseRoleIcon : MonoBehaviour
    {
        /// <summary>
        /// 角色类型
        /// </summary>
        private Occupation _roleType;

        /// <summary>
        /// 角色Icon
        /// </summary>
        public Image RoleImage;

        private UserSelectBar _roleSelectBar;

        private Toggle _toggle;

        [SerializeField]
        private Image _toggleBg;

        private void Awake()
        {
            // The parent bar is found once, on Awake; OnToggleChange relies on it.
            _roleSelectBar = GetComponentInParent<UserSelectBar>();
        }
        
        /// <summary>
        /// 初始化RoleIcon
        /// </summary>
        /// <param name="occupation"></param>
        public void Init(Occupation occupation)
        {
            // The toggle is fetched and its listener added only on the first Init, so repeated
            // Init calls do not stack listeners.
            if (_toggle == null)
            {
                _toggle = GetComponent<Toggle>();
                _toggle.onValueChanged.AddListener(OnToggleChange);
            }
            _roleType = occupation;
            // Empty slots (None) cannot be clicked.
            _toggle.interactable = _roleType != Occupation.None;
            if (_roleType == Occupation.Assassin)
            {
                //刺客皮肤 剑影无名
                RoleImage.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetRoleIcon(); 
            }
            else
            {
                RoleImage.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetSprite(RoleClassConfig.Get((int)_roleType).HeadIcon);  
            }
        }

        public void SetAsStartRole()
        {
            // Simulates a pointer click so the toggle runs its usual click handling, which fires
            // OnToggleChange when its value changes.
            _toggle.OnPointerClick(new PointerEventData(EventSystem.current));
        }

        private void OnToggleChange(bool isOn)
        {
            // The background shows only while the toggle is off. Only turning it on plays the
            // click sound and reports the role.
            _toggleBg.enabled = !isOn;
            if (isOn)
            {
                MonoBehaviourSingleton<Audio.SoundManager>.Instance.PlaySound(Audio.SoundList.Click);
                _roleSelectBar.OnRoleChange(_roleType);
            }
        }
    }
}
