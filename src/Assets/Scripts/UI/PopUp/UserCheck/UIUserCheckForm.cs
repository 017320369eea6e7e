/*
 * Shows another player's profile in a pop-up. OnFormShow takes a JsonData record, builds an
 * EnemyPlayerData and a pet container from it, and spawns one disabled BasePlayer per role so that
 * each role's status can be read. The UserSelectBar picks the current player from that list and
 * raises OnSelectRoleChange. That event redraws the tab chosen by checkType (role, wing, skill or
 * trump), the combat power and, if it is open, the attribute panel. OnFormHide undoes the show: it
 * unsubscribes from the bar, destroys the preview model and wing, and recycles the spawned
 * players.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Core.Pet;
using Assets.Scripts.General;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.ModelStage;
using Assets.Scripts.UI.UserInFo;
using Assets.Scripts.UI.PopUp.PlayerTitle;

using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.PopUp.UserCheck
{
    public class UIUserCheckForm : BaseForm
    {
        /// <summary>
        /// Tabs of the form. None only marks that no tab panel has been shown yet, so the first
        /// ShowUseCheckForm call after a show hides all panels.
        /// </summary>
        public enum CheckType
        {
            None = -1,
            Role = 0,
            Wing = 1,
            Skill = 2,
            Trump = 3
        }

        /// <summary>
        /// The requested tab. It is compared with currenType to decide whether the panels must be
        /// hidden before the new one is drawn.
        /// </summary>
        private CheckType checkType = CheckType.Role;

        /// <summary>
        /// Select Bar
        /// </summary>
        [SerializeField]
        private UserSelectBar _roleSelectBar;

        /// <summary>
        /// One spawned player per entry of PlayerData.RolesData, in the same order, because
        /// UserSelectBar maps a RolesData index straight to this list. InitUserJsondData refills it
        /// and OnFormHide empties it.
        /// </summary>
        [HideInInspector]
        public List<BasePlayer> _players;

        /// <summary>
        /// 被检查User的玩家数据
        /// </summary>
        [HideInInspector]
        public EnemyPlayerData PlayerData;

        /// <summary>
        /// 被检查User的玩家战宠数据
        /// </summary>
        public PetContainer Pets;

        /// <summary>
        /// Role data of the player chosen in the bar. It is set in OnRoleChange and passed to the
        /// wing and trump panels.
        /// </summary>
        private RoleData roleData;

        /// <summary>
        /// 对应查看User数据的json数据
        /// </summary>
        private JsonData userJsonData;

        /// <summary>
        /// 查看UI的ButtonsUI;
        /// </summary>
        [Space(5)]
        public GameObject[] UIList;

        /// <summary>
        /// 角色UI
        /// </summary>
        [Space(5)]
        public UserRole RoleUI;
        /// <summary>
        /// 翅膀UI
        /// </summary>
        public UserWing WingUI;
        /// <summary>
        /// 技能UI
        /// </summary>
        public UserSkill SkillUI;
        public UserTrump TrumpUI;
        #region 属性UI
        /// <summary>
        /// 属性UI
        /// </summary>
        [Space(5)]
        public GameObject AttributeUI;

        public Text AttributeText;

        /// <summary>
        /// 战斗力
        /// </summary>
        [Space(10)]
        public Text CombatPowerText;
        #endregion

        /// <summary>
        /// 称号用的Hub
        /// </summary>
        [Space(5)]
        public TitleHub titleHub;

        /// <summary>
        /// Tab toggles, indexed like CheckType: 0 role, 1 wing, 2 skill, 3 trump.
        /// </summary>
        public Toggle[] ButtongToggles;

        /// <summary>
        /// RefreshRings reads four slots, so this array needs at least four entries.
        /// </summary>
        [SerializeField]
        private Forms.Role.SpecialRingIcon[] _specialRings;

        [SerializeField]
        private GameObject _specialRinGameObject;
        
        public Text NameAndLevelText;

        public Text FactionText;

        [SerializeField]
        private Text RebornLv;

        [SerializeField]
        private GameObject RebornLvObtain;

        [SerializeField]
        private GameObject _trumpPanel;

        [SerializeField]
        private GameObject _godWeaponGo;

        [SerializeField]
        private Text _godWeaponLvText;

        [SerializeField]
        private Image _godWeaponImage;

        public override void Init()
        {
            base.Init();
            TrumpUI.Init();
        }

        /// <summary>
        /// Resets to the role tab and sets currenType to None, which forces a full panel refresh.
        /// Without a parameter the form closes at once.
        /// </summary>
        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);
            _specialRinGameObject.SetActive(true);
            checkType = CheckType.Role;
            currenType = CheckType.None;
            if (param != null && param.Length > 0)
            {
                userJsonData = (JsonData)param[0];
                
                // The players must exist before the bar is set up, because ResetBar reads
                // _players[0].
                InitUserJsondData(userJsonData);
                ShowRoleSelectBar();
                // The bar's reset selects the first role, which is already CurrentPlayer, so the
                // bar returns before raising its event. This direct call is what draws the first
                // tab.
                OnRoleChange(_roleSelectBar.CurrentPlayer.RoleOccupation);

                titleHub.CacheGameObject.SetActive(true);
                titleHub.SetTitle(PlayerData.MainTitleId, PlayerData.PlayerLevel);
                if (userJsonData.Keys.Contains("u"))
                {
                    // The first element of "u" is the level value and the second is the name; the
                    // two are joined by four spaces.
                    NameAndLevelText.text = DataManager.Instance.PlayerData.GetPlayerLevelText(int.Parse(userJsonData["u"][0].ToString())) + "    " + userJsonData["u"][1];

                    // Integer division by 10000 gives the reborn count. A level value of 20150
                    // yields 2; anything below 10000 yields 0 and hides the reborn badge.
                    var rebornCount = (int) userJsonData["u"][0] / 10000;
                    RebornLvObtain.SetActive(rebornCount > 0);
                    if (rebornCount > 0)
                    {
                        RebornLv.text = rebornCount.ToString();
                    }
                }

                // Key "g" carries the guild name as its first element. Without it, the none-guild
                // text is shown.
                if (userJsonData.Keys.Contains("g"))
                {
                    FactionText.text = string.Format(GameConst.StringRankGuildName, userJsonData["g"][0]);
                }
                else
                {
                    FactionText.text = string.Format(GameConst.StringRankGuildName, GameConst.StringNoneGuild);
                }

                RefreshRings();
            }
            else
            {
                CloseForm();
            }
        }

        /// <summary>
        /// Turns every tab toggle off and then turns the first one on, so the role tab is selected
        /// the next time the form opens.
        /// </summary>
        private void InitToggle()
        {
            for (var i = 0; i < ButtongToggles.Length; i++)
            {
                ButtongToggles[i].isOn = false;
            }
            ButtongToggles[0].isOn = true;
        }

        /// <summary>
        /// 隐藏界面需要更改各个模型动画播放的状态
        /// </summary>
        public override void OnFormHide()
        {
            base.OnFormHide();
            titleHub.ClearChild();

            _specialRinGameObject.SetActive(false);

            MonoBehaviourSingleton<ModelMaker>.Instance.DestroyModel();
            MonoBehaviourSingleton<ModelMaker>.Instance.DestroyWing();

            //解除事件
            _roleSelectBar.OnSelectRoleChange -= OnRoleChange;

            //关闭属性石判断
            if (RoleUI != null)
                RoleUI.CloseUI();

            //销毁UI查看的Player.
            for (var i = _players.Count - 1; i > -1; i--)
            {
                _players[i].Recycle();
                // Players were disabled when spawned, so each one is re-enabled after Recycle.
                _players[i].enabled = true;
            }
            // Emptied so that the next show starts from a fresh list.
            _players.Clear();

            TrumpUI.Recycle();
        }

        public override void OnFormDiscover()
        {
            // Runs when the form is uncovered again: restores the rings and title hidden by
            // OnFormCover and redraws the current role's tab.
            base.OnFormDiscover();
            _specialRinGameObject.SetActive(true);
            titleHub.CacheGameObject.SetActive(true);
            if (_roleSelectBar.CurrentPlayer != null)
                OnRoleChange(_roleSelectBar.CurrentPlayer.RoleOccupation);
        }

        public override void OnFormCover()
        {
            base.OnFormCover();

            titleHub.CacheGameObject.SetActive(false);
            _specialRinGameObject.SetActive(false);

            if (RoleUI != null)
                RoleUI.CloseUI();
        }

        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            // Each tab case acts only when its toggle is on and differs from the shown tab.
            // Clicking the active tab, or a toggle turning off, does nothing.
            switch (button.name)
            {
                case "Close":
                    // Close resets to the role tab and the first toggle before closing, so
                    // reopening starts there.
                    checkType = CheckType.Role;
                    InitToggle();
                    CloseForm();
                    break;
                case "Role":
                    if (ButtongToggles[0].isOn && checkType != CheckType.Role)
                    {
                        checkType = CheckType.Role;
                        ShowUseCheckForm();
                    }
                    break;
                case "Wing":
                    if (ButtongToggles[1].isOn && checkType != CheckType.Wing)
                    {
                        checkType = CheckType.Wing;
                        ShowUseCheckForm();
                    }
                    break;
                case "Skill":
                    if (ButtongToggles[2].isOn && checkType != CheckType.Skill)
                    {
                        checkType = CheckType.Skill;
                        ShowUseCheckForm();
                    }
                    break;
                case "Trump":
                    if (ButtongToggles[3].isOn && checkType != CheckType.Trump)
                    {
                        checkType = CheckType.Trump;
                        ShowUseCheckForm();
                    }
                    break;
                case "SA":
                    ShowAttribute();
                    break;
                case "CloseAttribute":
                    HideAttributeUI();
                    break;
            }
        }

        /// <summary>
        /// 展示角色选择栏
        /// </summary>
        private void ShowRoleSelectBar()
        {
            _roleSelectBar.InitSelectBar();
            // Subscribed here and removed in OnFormHide, which keeps one subscription per show.
            _roleSelectBar.OnSelectRoleChange += OnRoleChange;
            _roleSelectBar.ResetBar();
        }

        /// <summary>
        /// 选择的角色改变
        /// </summary>
        private void OnRoleChange(Occupation occupation)
        {
            // Picks up the new role's data and redraws the current tab. If the attribute panel is
            // open, its text is refreshed so it matches the new role.
            roleData = _roleSelectBar.CurrentPlayer.RoleData;
            ShowUseCheckForm();
            if (AttributeUI.activeSelf)
            {
                ShowAttribute();
            }
        }

        private void CloseUI()
        {
            // Steps back one level. From the role tab it closes the form; from skill or wing it
            // returns to the role tab; for other types it does nothing.
            switch (checkType)
            {
                case CheckType.Role:
                    CloseForm();
                    break;
                case CheckType.Skill:
                    checkType = CheckType.Role;
                    ShowUseCheckForm();
                    break;
                case CheckType.Wing:
                    WingUI.CloseUserWing();
                    checkType = CheckType.Role;
                    ShowUseCheckForm();
                    break;
            }
        }

        /// <summary>
        /// 生成查看对象模拟数据_UI显示
        /// </summary>
        /// <param name="jsonStr"></param>
        private void InitUserJsondData(JsonData jsonStr)
        {
            PlayerData = new EnemyPlayerData();
            // A fresh EnemyPlayerData is loaded on every show. The pet container is created once,
            // then re-initialised from each new player data.
            PlayerData.Load(0, jsonStr);

            if (Pets == null)
            {
                Pets = new PetContainer(); 
            }

            Pets.Init(PlayerData);

            if (_players == null)
            {
                _players = new List<BasePlayer>(PlayerData.RolesData.Count);
            }
            else
            {
                _players.Clear();
            }

            // All spawned players are placed at 2000 on every axis and disabled, so they only
            // supply role and status data.
            var vector = GameConst.Vector3One * 2000;

            //將player生成无效化，显示状态
            for (var j = 0; j < PlayerData.RolesData.Count; j++)
            {
                var player = PlayerFactory.CreatePlayer(PlayerData.RolesData[j].RoleOccupation);
                player.Init(PlayerData, PlayerData.RolesData[j], FightingCamp.Evils, Pets);
                _players.Add(player);
                player.CacheTransform.position = vector;
                player.enabled = false;
            }
        }

        private void HideAll()
        {
            for (var i = 0; i < UIList.Length; i++)
            {
                UIList[i].SetActive(false);
            }
        }

        /// <summary>
        /// Tab whose panels are currently shown; it is None right after OnFormShow.
        /// </summary>
        private CheckType currenType = CheckType.None;

        /// <summary>
        /// 显示需要的界面
        /// </summary>
        private void ShowUseCheckForm()
        {
            // HideAll runs only on a tab switch. Changing role within the same tab redraws without
            // hiding the panels first.
            if (currenType != checkType)
            {
                HideAll();
                currenType = checkType;
            }
            switch (checkType)
            {
                case CheckType.Role:
                    ShowRoleCheck();
                    break;
                case CheckType.Skill:
                    ShowSkillCheck();
                    break;
                case CheckType.Wing:
                    ShowWingCheck();
                    break;
                case CheckType.Trump:
                    ShowTrumpCheck();
                    break;
            }
            // Combat power is refreshed after every redraw, for whichever player the bar holds.
            UpdateAttackNum();
        }

        private void ShowRoleCheck()
        {
            RoleUI.ShowRoleUI(_roleSelectBar);

            RefreshRings();

            // The god weapon badge shows only when its level is above 0. Its sprite index is the
            // occupation's integer value minus one.
            _godWeaponGo.SetActive(_roleSelectBar.CurrentPlayer.RoleData.KingWeaponLevel > 0);
            if (_roleSelectBar.CurrentPlayer.RoleData.KingWeaponLevel > 0)
            {
                _godWeaponLvText.text = "+" + _roleSelectBar.CurrentPlayer.RoleData.KingWeaponLevel;
                _godWeaponImage.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetKingWeaponLvSprite((int) _roleSelectBar.CurrentPlayer.RoleData.RoleOccupation - 1);
            }
        }

        private void ShowWingCheck()
        {
            WingUI.ShowWing(roleData);
        }

        private void ShowTrumpCheck()
        {
            TrumpUI.InitSummary(roleData);
        }

        private void ShowSkillCheck()
        {
            SkillUI.ShowSkill(_roleSelectBar);
        }

        private void ShowAttribute()
        {
            // Stops the model rotating, shows the current player's status as text and closes the
            // role UI's own panel.
            MonoBehaviourSingleton<ModelMaker>.Instance.RotateModel(false);
            AttributeUI.SetActive(true);
            AttributeText.text = _roleSelectBar.CurrentPlayer.MainPlayerStatus.ToString();

            if (RoleUI != null)
                RoleUI.CloseUI();
        }

        private void HideAttributeUI()
        {
            // Restarts rotation and redraws through OnRoleChange. AttributeUI is already inactive
            // at that point, so the attribute panel is not reopened.
            AttributeUI.SetActive(false);
            MonoBehaviourSingleton<ModelMaker>.Instance.RotateModel(true);
            OnRoleChange(_roleSelectBar.CurrentPlayer.RoleOccupation);
        }

        private void UpdateAttackNum()
        {
            CombatPowerText.text = _roleSelectBar.CurrentPlayer.MainPlayerStatus.CombatPower.ToString();
        }

        private void RefreshRings()
        {
            // Fills the four ring icons from the current player's ring slots, index for index.
            for (var i = 0; i < 4; i++)
            {
                _specialRings[i].Init(_roleSelectBar.CurrentPlayer.MainPlayerStatus.SpecialRingSlot.Rings[i]);
            }
        }
    }
}
