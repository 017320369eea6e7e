/*
 * Skill upgrade screen for whichever role is picked in a separate role-select bar form. On show it
 * closes the main form, opens the bar and subscribes to its role changes, then runs the handler at
 * once for the current role. Each role change rebuilds the rows, reloads levels and recomputes
 * costs. Single and all-skill upgrades go to the server with touch disabled on both forms until
 * AllSkillUpBack applies the returned levels, plays row animations and refreshes money, combat
 * power and red dots. Two small types follow: a buff list form fed from its show parameters, and a
 * component that toggles a canvas, its raycaster and its object together.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Core.Skill;
using Assets.Scripts.General;
using Assets.Scripts.Tools;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Customs.RoleBar;
using Assets.Scripts.UI.Forms;
using Assets.Scripts.UI.RedDotTip;
using Assets.Scripts.UI.Tips;
using Assets.Scripts.UI.UIControl;
using Assets.Scripts.UI.UserInFo;
using Assets.Scripts.Tutorial;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Forms.Skill
{
    public class UISkillForm : BaseFormWithHelp
    {
        /// <summary>
        /// Fetched on every show; its ReincarnationLevel selects the TopSkill cap.
        /// </summary>
        [Space(10)] private PlayerServerData playerData;
        /// <summary>
        /// Looked up once and kept; uiRoleSelectBar, by contrast, is fetched again on every show.
        /// </summary>
        private RoleSelectBar _roleSelectBar;
        private BaseSkillData _baseSkillData;
        private SkillConfig _skill;
        private SkillUpgradeConfig _skillUpdate;
        private RoleData roleData;
        /// <summary>
        /// Per-skill levels from the latest successful server reply.
        /// </summary>
        private JsonData skillArray;

        [Space(10)] public Transform SkillList;
        public SkillItem skillItem;
        [HideInInspector] public SkillItem CurrentSkillItem;
        public Text Diamond;
        public Text Coin;
        public Text AttackNum;
        public Text MaxLevelCoin;
        public GameObject MaxLevelRedTip;

        /// <summary>
        /// Total coin needed to raise every unlocked skill to the current cap, from
        /// ComputeAllLevelMoney.
        /// </summary>
        private ulong MaxNeedCoin;
        private UIRoleSelectBar uiRoleSelectBar;
        /// <summary>
        /// Rows in skill order: index i shows skill id i + 1, and the serialized template is index
        /// 0.
        /// </summary>
        private List<SkillItem> SkillItemList = new List<SkillItem>(1);
        /// <summary>
        /// Animations for the pending request: one entry for a single upgrade, one per row for
        /// upgrade all.
        /// </summary>
        private List<GameObject> skillUpdateAnim = new List<GameObject>();
        /// <summary>
        /// Next-level cost of each of the first five skills, or 0 when locked or at the cap; the
        /// loops that fill and read it index SkillsLevel up to five, so the role needs at least
        /// five skills.
        /// </summary>
        private ulong[] skillCoinList = new ulong[5];

        public UISkillForm()
        {
        }

        public override void OnFormShow(params object[] param)
        {
            playerData = MonoBehaviourSingleton<DataManager>.Instance.PlayerData;
            FormCanvas.enabled = false;
            skillUpdateAnim.Clear();
            CloseForm(UIFormId.UIMainForm);
            ShowForm(UIFormId.UIRoleSelectBar);
            if (_roleSelectBar == null)
            {
                _roleSelectBar = ((UIRoleSelectBar)MonoBehaviourSingleton<UIManager>.Instance.GetForm(UIFormId.UIRoleSelectBar)).SelectBar;
            }
            uiRoleSelectBar = (UIRoleSelectBar)MonoBehaviourSingleton<UIManager>.Instance.GetForm(UIFormId.UIRoleSelectBar);
            // Removed in OnFormHide, so each show-hide pair leaves one handler.
            _roleSelectBar.OnSelectRoleChange += OnRoleChange;
            _roleSelectBar.ResetBar(Occupation.None);
            // Called directly so the form is filled for the bar's current player; the handler
            // ignores the occupation it receives.
            OnRoleChange(_roleSelectBar.CurrentPlayer.RoleOccupation);

            var tutorial = MonoBehaviourSingleton<TutorialManager>.Instance;
            if (tutorial.HasTutorial(TutorialSection.UpgradeSkill))
            {
                // The tutorial step triggers an upgrade of all skills, with no coin check.
                tutorial.LoadTutorial(TutorialSection.UpgradeSkill, 1, UpradeAllSkill);
            }

            // Base show runs only after the skill rows are filled.
            base.OnFormShow(param);
            CheckSkillRedDot();
        }

        public override void OnFormDiscover()
        {
            base.OnFormDiscover();
            // Coming back to the form refreshes money and red dots, but not skill levels.
            RefreshMoney();
            CheckSkillRedDot();
        }

        private void OnRoleChange(Occupation occupation)
        {
            // Role data comes from the bar's current player, not from the occupation argument.
            roleData = _roleSelectBar.CurrentPlayer.RoleData;
            InitSkillForm();
            ShowSkillInFo();
        }

        private void InitSkillForm()
        {
            MaxNeedCoin = 0;
            RefreshMoney();
            UpdateAttackNum();
            // Rows are built only while the role has more skills than SkillList has children.
            // Example: 5 skills, 1 child gives the template plus four clones named Skill_2 to
            // Skill_5.
            if (roleData.SkillsLevel.Length > SkillList.childCount)
            {
                SkillItemList.Add(skillItem);
                for (var i = 1; i < roleData.SkillsLevel.Length; i++)
                {
                    var item = Instantiate(skillItem, SkillList);
                    item.transform.name = "Skill_" + (i + 1);
                    SkillItemList.Add(item);
                }
            }
            ComputeAllLevelMoney();

            // Unsubscribing before subscribing keeps one handler per event, since this runs on
            // every role change.
            MonoBehaviourSingleton<InventoryManager>.Instance.OnTokenChange -= OnTokenChange;
            MonoBehaviourSingleton<DataManager>.Instance.PlayerData.OnPlayerLevelChanged -= ShowSkillInFo;
            MonoBehaviourSingleton<PlayerController>.Instance.OnCombatPowerChanged -= UpdateAttackNum;
            MonoBehaviourSingleton<InventoryManager>.Instance.OnTokenChange += OnTokenChange;
            MonoBehaviourSingleton<DataManager>.Instance.PlayerData.OnPlayerLevelChanged += ShowSkillInFo;
            MonoBehaviourSingleton<PlayerController>.Instance.OnCombatPowerChanged += UpdateAttackNum;
        }

        protected override void CloseForm()
        {
            base.CloseForm();
            // Also stops any upgrade animations still showing.
            HideSkillAnim();
        }

        public override void OnFormHide()
        {
            base.OnFormHide();
            MonoBehaviourSingleton<InventoryManager>.Instance.OnTokenChange -= OnTokenChange;
            MonoBehaviourSingleton<DataManager>.Instance.PlayerData.OnPlayerLevelChanged -= ShowSkillInFo;
            MonoBehaviourSingleton<PlayerController>.Instance.OnCombatPowerChanged -= UpdateAttackNum;
            _roleSelectBar.OnSelectRoleChange -= OnRoleChange;
            // The role bar is opened by this form and closed with it.
            CloseForm(UIFormId.UIRoleSelectBar);
        }

        private void RefreshCombatPower()
        {
            _roleSelectBar.CurrentPlayer.MainPlayerStatus.UpdateSkillLevel();
        }

        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            switch (button.name)
            {
                case "Close":
                    CloseForm();
                    ShowForm(UIFormId.UIMainForm);
                    break;
                case "Button_MaxLevel":
                    // Animations for every row are listed before the request, so AllSkillUpBack
                    // can show each raised row's own one.
                    if (CheckCanMaxLevel())
                    {
                        UpdateSkillAnim();
                        UpradeAllSkill();
                    }
                    break;
            }
        }

        public void SkillUpgradeOnClick(SkillItem item)
        {
            CurrentSkillItem = item;
            var skillId = item.SkillId;
            // Levels are stored at skillId - 1; level 0 means the skill is locked.
            if ((short)_roleSelectBar.CurrentPlayer.RoleData.SkillsLevel[skillId - 1] > 0)
            {
                // The config for the current level gives the Gold cost of the next one.
                _skillUpdate = SkillUpgradeConfig.Get((short)roleData.SkillsLevel[skillId - 1]);
                if (MonoBehaviourSingleton<InventoryManager>.Instance.IsTokenEnough(9001, (ulong)_skillUpdate.Gold))
                {
                    skillUpdateAnim.Clear();
                    // With only this row's animation listed, any raised skill in the reply shows
                    // it.
                    skillUpdateAnim.Add(CurrentSkillItem.skillAnimation);
                    DisableFormTouch();
                    uiRoleSelectBar.DisableFormTouch();
                    // The single upgrade reply is handled by the same callback as upgrade all.
                    ConnectServer.Instance.GetRoleSkillUp((int)_roleSelectBar.CurrentPlayer.RoleData.DataBaseId, skillId, AllSkillUpBack);
                }
                else
                {
                    ShowNeedCoinTip();
                }
            }
            else
            {
                MonoBehaviourSingleton<TipControl>.Instance.Tip_One(GameConst.StringSkillNotOpen, true);
            }
        }

        /// <summary>
        /// Returns true as soon as one skill below TopSkill has a nonzero cost that is affordable.
        /// Otherwise the tip depends on the last skill checked: with costs [0, 0, 500, 0, 0] and
        /// 300 coins, index 2 sets reachedTop false, then indexes 3 and 4 set it true, so the
        /// max-level tip shows.
        /// </summary>
        private bool CheckCanMaxLevel()
        {
            var reachedTop = false;
            var topSkill = RebornConfig.Get((int)playerData.ReincarnationLevel).TopSkill;
            var inventory = MonoBehaviourSingleton<InventoryManager>.Instance;
            // Locked or capped skills have a cost of 0 in skillCoinList, so the coin check always
            // passes for them and they count as at the top.
            for (var i = 0; i < skillCoinList.Length; i++)
            {
                if (inventory.IsTokenEnough(9001, skillCoinList[i]))
                {
                    if ((short)roleData.SkillsLevel[i] < topSkill && skillCoinList[i] > 0)
                    {
                        if (inventory.IsTokenEnough(9001, skillCoinList[i]))
                        {
                            return true;
                        }
                        reachedTop = false;
                    }
                    else
                    {
                        reachedTop = true;
                    }
                }
                else
                {
                    reachedTop = false;
                }
            }

            if (reachedTop)
            {
                ShowMaxLevelTip();
            }
            else
            {
                ShowNeedCoinTip();
            }
            return false;
        }

        /// <summary>
        /// Does no coin check itself; CheckCanMaxLevel or the tutorial come first.
        /// </summary>
        private void UpradeAllSkill()
        {
            DisableFormTouch();
            uiRoleSelectBar.DisableFormTouch();
            ConnectServer.Instance.GetRoleSkillUpAll((int)_roleSelectBar.CurrentPlayer.RoleData.DataBaseId, AllSkillUpBack);
        }

        private void AllSkillUpBack(int code, JsonData jsonStr)
        {
            // Touch comes back for every reply code, success or not.
            EnableFormTouch();
            uiRoleSelectBar.EnableFormTouch();
            switch (code)
            {
                case 0:
                    // "y" holds the new level of each skill by index, and "z" is passed to the
                    // inventory as the server's token state.
                    skillArray = jsonStr["y"];
                    MonoBehaviourSingleton<InventoryManager>.Instance.RefreshServerToken(jsonStr["z"]);
                    // Reads one reply entry per row in SkillList; entries of 0 or less are
                    // skipped, and the animation plays only when a level actually rises.
                    for (var i = 0; i < SkillList.childCount; i++)
                    {
                        if ((int)skillArray[i] > 0)
                        {
                            if ((int)skillArray[i] > (short)_roleSelectBar.CurrentPlayer.RoleData.SkillsLevel[i])
                            {
                                ShowSkillAnim(i);
                            }
                            _roleSelectBar.CurrentPlayer.RoleData.SetPlayerSkillLevel(i, (short)(int)skillArray[i]);
                            // Skill ids are one-based, so row i refreshes skill i + 1.
                            RefreshSkillData(i + 1);
                        }
                    }
                    // Invoked by name, so it depends on the method being named HideSkillAnim.
                    Invoke("HideSkillAnim", 1f);
                    ShowSkillInFo();
                    RefreshMoney();
                    RefreshCombatPower();
                    CheckSkillRedDot();
                    MonoBehaviourSingleton<RedTipControl>.Instance.RefreshLocalRedDot(RedDotType.SkillRed, false);
                    MonoBehaviourSingleton<RedTipControl>.Instance.RefreshLocalRedDot(RedDotType.StrengthRed, false);
                    break;
                case 821:
                    MonoBehaviourSingleton<TipControl>.Instance.Tip_One(GameConst.StringSkillNotOpen, true);
                    break;
                case 820:
                    ShowMaxLevelTip();
                    break;
                case 809:
                    ShowNeedCoinTip();
                    break;
                case 832:
                    // Code 832 is handled with no tip and no error log.
                    break;
                default:
                    Debug.LogError(" Error Code : " + code);
                    break;
            }

            // The tutorial section completes after any reply code.
            var tutorial = MonoBehaviourSingleton<TutorialManager>.Instance;
            if (tutorial.HasTutorial(TutorialSection.UpgradeSkill))
            {
                tutorial.CompleteSection(TutorialSection.UpgradeSkill, 0f);
            }
        }

        private void OnTokenChange(int tokenId)
        {
            switch (tokenId)
            {
                case 9001:
                    UpdateCoinNum();
                    break;
                case 9002:
                    UpdateDiamindNum();
                    break;
            }
        }

        /// <summary>
        /// Also runs on player level change, because when the player is not reincarnated the cost
        /// cap follows player level; costs are recomputed after the rows are refreshed.
        /// </summary>
        private void ShowSkillInFo()
        {
            for (var i = 0; i < SkillItemList.Count; i++)
            {
                _skill = SkillConfig.Get(_roleSelectBar.CurrentPlayer.GetSkillId(i + 1));
                SkillItemList[i].InitSkillUI(i + 1, (short)roleData.SkillsLevel[i], (byte)roleData.SkillsEvolution[i], _skill);
            }
            ComputeAllLevelMoney();
        }

        private void RefreshSkillData(int id)
        {
            _baseSkillData = _roleSelectBar.CurrentPlayer.PlayerSkills.GetSkill(_roleSelectBar.CurrentPlayer.GetSkillId(id));
            _baseSkillData.UpdateSkillLevel();
        }

        private void ComputeAllLevelMoney()
        {
            ulong skillCoin = 0;
            MaxNeedCoin = 0;
            var topSkill = RebornConfig.Get((int)playerData.ReincarnationLevel).TopSkill;
            var player = MonoBehaviourSingleton<DataManager>.Instance.PlayerData;
            // Cap: TopSkill after reincarnation, otherwise the lower of TopSkill and player level.
            var maxLevel = player.IsReincarnation ? topSkill : Mathf.Min(topSkill, (int)player.PlayerLevel);

            for (var i = 0; i < roleData.SkillsLevel.Length; i++)
            {
                skillCoin = 0;
                if ((short)roleData.SkillsLevel[i] > 0)
                {
                    // Sums the next-level cost from the current level up to cap - 1. Example:
                    // level 3, cap 6 adds the Gold of configs 3, 4 and 5; a locked skill adds
                    // nothing.
                    for (int level = (short)roleData.SkillsLevel[i]; level < maxLevel; level++)
                    {
                        _skillUpdate = SkillUpgradeConfig.Get(level);
                        skillCoin += (ulong)_skillUpdate.Gold;
                    }
                }
                MaxNeedCoin += skillCoin;
            }

            // Only the first five skills get a next-level cost, which CheckCanMaxLevel reads.
            for (var i = 0; i < skillCoinList.Length; i++)
            {
                if ((short)roleData.SkillsLevel[i] > 0 && (short)roleData.SkillsLevel[i] < maxLevel)
                {
                    _skillUpdate = SkillUpgradeConfig.Get((short)roleData.SkillsLevel[i]);
                    skillCoinList[i] = (ulong)_skillUpdate.Gold;
                }
                else
                {
                    skillCoinList[i] = 0;
                }
            }

            MaxLevelCoin.text = NumberFormater.FormatNumber(MaxNeedCoin);
            // The upgrade-all red tip shows only when there is something to buy and the whole
            // total is affordable.
            MaxLevelRedTip.SetActive(MaxNeedCoin > 0 && MonoBehaviourSingleton<InventoryManager>.Instance.IsTokenEnough(9001, MaxNeedCoin));
        }

        private void UpdateAttackNum()
        {
            AttackNum.text = _roleSelectBar.CurrentPlayer.MainPlayerStatus.CombatPower.ToString();
        }

        private void UpdateCoinNum()
        {
            Coin.text = NumberFormater.FormatNumber(MonoBehaviourSingleton<InventoryManager>.Instance.GetTokenAmount(9001));
        }

        private void UpdateDiamindNum()
        {
            Diamond.text = NumberFormater.FormatNumber(MonoBehaviourSingleton<InventoryManager>.Instance.GetTokenAmount(9002));
        }

        private void RefreshMoney()
        {
            UpdateCoinNum();
            UpdateDiamindNum();
        }

        private void ShowNeedCoinTip()
        {
            ShowForm(UIFormId.UIItemAccessForm, MonoBehaviourSingleton<InventoryManager>.Instance.GetTokenItem(9001));
        }

        private void ShowMaxLevelTip()
        {
            if (playerData.IsReincarnation)
            {
                MonoBehaviourSingleton<TipControl>.Instance.Tip_One(GameConst.StringMaxSkillRebornLevel, true);
            }
            else
            {
                MonoBehaviourSingleton<TipControl>.Instance.Tip_One(GameConst.StringMaxSkillLevel, true);
            }
        }

        private void UpdateSkillAnim()
        {
            // Collects one animation per skill row, so list positions match skill indexes.
            skillUpdateAnim.Clear();
            for (var i = 0; i < SkillList.childCount; i++)
            {
                skillUpdateAnim.Add(SkillItemList[i].skillAnimation);
            }
        }

        private void ShowSkillAnim(int id)
        {
            // An empty list, as after HideSkillAnim, shows nothing.
            if (skillUpdateAnim.Count > 0)
            {
                // A single upgrade lists only its own animation, which any index past it shows.
                if (id >= skillUpdateAnim.Count)
                {
                    skillUpdateAnim[0].SetActive(true);
                }
                else
                {
                    skillUpdateAnim[id].SetActive(true);
                }
            }
        }

        /// <summary>
        /// Runs from the delayed Invoke and from CloseForm. Clearing the list lets the next request
        /// start with a fresh set.
        /// </summary>
        private void HideSkillAnim()
        {
            if (skillUpdateAnim != null && skillUpdateAnim.Count > 0)
            {
                for (var i = 0; i < skillUpdateAnim.Count; i++)
                {
                    skillUpdateAnim[i].SetActive(false);
                }
                skillUpdateAnim.Clear();
            }
        }

        private void CheckSkillRedDot()
        {
            // Null before the first show, when the bar has not been looked up yet.
            if (_roleSelectBar != null)
            {
                _roleSelectBar.RefreshSkillDot();
            }
        }
    }
}

/// <summary>
/// Shows one player buff in a single PlayerBuffInfo panel. Show expects icon (int), time (int) and
/// skill name (string); hiding clears all buffs and hides the panel, and the next update shows it
/// again.
/// </summary>
public class UIBuffListForm : BaseForm
{
    [SerializeField] private PlayerBuffInfo _playerBuffInfo;

    public UIBuffListForm()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public override void OnFormShow(params object[] param)
    {
        base.OnFormShow(param);
        EnableFormTouch();
        PlayerBuffUpdate((int)param[0], (int)param[1], (string)param[2]);
    }

    public override void OnFormHide()
    {
        base.OnFormHide();
        _playerBuffInfo.HideAllBuff();
        _playerBuffInfo.gameObject.SetActive(false);
    }

    public override void OnFormDiscover()
    {
        base.OnFormDiscover();
        EnableFormTouch();
    }

    public void PlayerBuffUpdate(int itemIcon, int time, string skillName)
    {
        if (!_playerBuffInfo.gameObject.activeSelf)
        {
            _playerBuffInfo.gameObject.SetActive(true);
        }
        _playerBuffInfo.RefreshBuff(itemIcon, time, skillName);
    }
}

public class UIAgreementForm : MonoBehaviour
{
    [SerializeField] private Canvas _canvas;
    [SerializeField] private GraphicRaycaster _raycaster;

    public UIAgreementForm()
    {
    }

    /// <summary>
    /// Canvas, raycaster and object always switch together, so a hidden form neither draws nor
    /// takes clicks.
    /// </summary>
    public void ShowForm(bool value)
    {
        _canvas.enabled = value;
        _raycaster.enabled = value;
        gameObject.SetActive(value);
    }
}
