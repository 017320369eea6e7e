/*
 * Keeps a player's combat status: it builds a base attribute from level and reincarnation, shared,
 * artifact and suit, super treasure, attach, equipment, wing and pet parts, then lays the special
 * ring's PvP attribute and active buffs over it to get the main attribute. Combat power is graded
 * from the base and PvP attributes plus skills. Init must run first, because it fetches the pooled
 * attribute objects, fills each part and, for the justice camp, subscribes rebuild handlers to
 * data change events. Those handlers end in UpdateMainAttribute, which rebuilds, keeps the hp
 * fraction and shows a tip with the difference. Recycle must pair with each Init to return pooled
 * objects and unhook handlers.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Assets.Scripts.Core.Buffs;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Guild;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Pet;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;
using Assets.Scripts.UI;
using Assets.Scripts.UI.PopUp.Recharge;
using Assets.Scripts.UI.TitleBar;
using Assets.Scripts.UI.Tips;
using UnityEngine;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// Player side of BaseStatus. Several CombatAttribute fields come from CombatAttributePool and
    /// are handed back in Recycle, so each Init must be matched by one Recycle before the object is
    /// used again.
    /// </summary>
    public class PlayerStatus : BaseStatus
    {
        #region Member

        private RoleData _roleData;
        /// <summary>
        /// Set by CalculateCombatPower as the grade of BaseAttribute plus the skill grade plus the
        /// grade of PvPAttribute, so buffs and MainAttribute do not affect it.
        /// </summary>
        [HideInInspector]
        public ObscuredLong CombatPower;

        private PlayerTitleBar _titleBar;

        private TitleBarHub _titleBarHub;

        [HideInInspector]
        public float AttackSpeed = 1.5f;
        /// <summary>
        /// SetLcc records every value it is given here, and UpdateLcc reapplies it after each
        /// attribute rebuild in PvP. ResetLcc also passes through SetLcc, so after it runs this
        /// equals _levelLcc.
        /// </summary>
        private float _pvpLcc;
        /// <summary>
        /// Filled by ResetLevelAttribute from the level row, plus the reincarnation share when the
        /// player has reincarnated.
        /// </summary>
        private float _levelLcc;
        /// <summary>
        /// Set only through SetRivalDamageRate and read through the two properties below.
        /// </summary>
        private float _minRivalAttackRate;
        private float _maxRivalAttackRate;

        /// <summary>
        /// Copy of the base values taken before a rebuild, so the tip can show what changed. Only
        /// the justice camp allocates it.
        /// </summary>
        private CombatAttribute _oldAttribute;
        private CombatAttribute _attachAttribute;

        /// <summary>
        /// Level and reincarnation part of the base attribute, rebuilt by ResetLevelAttribute and
        /// copied first into each new base.
        /// </summary>
        private CombatAttribute _levelBaseaAttribute;

        private CombatAttribute _wingAttribute;

        /// <summary>
        /// PvP values at the last tip; UpdatePvpAttribute diffs against it and then overwrites it.
        /// </summary>
        private PvPAttribute _oldPvPAttribute;

        [HideInInspector]
        public PlayerEquipmentSlot EquipmentSlots;

        [HideInInspector]
        public PlayerSpecialRingSlot SpecialRingSlot;

        private PlayerGuildSkillContainer _playerGuildSkill;

        private BasePlayer _player;
        public BasePlayerData _playerData;

        #region Pvp

        /// <summary>
        /// Fraction of max hp restored on revive: the treasure value times 0.01, so 30 gives 0.3.
        /// </summary>
        private ObscuredFloat _reviveRate;
        /// <summary>
        /// Whether an active treasure skill grants revive. ResetStatus copies it into
        /// _hasReviveAbility, which is the charge spent by one revive.
        /// </summary>
        private ObscuredBool _hasReviveTimes;

        private ObscuredBool _hasReviveAbility;

        /// <summary>
        /// Armed by ResetStatus when _invincibleTime is above zero and cleared when the invincible
        /// effect fires, so it fires at most once between two ResetStatus calls.
        /// </summary>
        private ObscuredBool _hasInvincibleAbility;
        /// <summary>
        /// Largest invincible value among active treasure skills, passed as the invincible buff's
        /// length when it fires.
        /// </summary>
        private ObscuredInt _invincibleTime = 0;
        /// <summary>
        /// True after the last trigger was the invincible skill, false after a revive; read through
        /// CanShowInvincibleText.
        /// </summary>
        private bool _canShowInvincibleText;

        public float MinRivalAttackRate { get { return _minRivalAttackRate; } }

        public float MaxRivalAttackRate { get { return _maxRivalAttackRate; } }

        /// <summary>
        /// Read from the special ring slot on every access, so it reflects the ring's current
        /// values.
        /// </summary>
        public PvPAttribute PvPAttribute { get { return SpecialRingSlot.PvPAttribute;} }
        #endregion

        private PetContainer _petContainer;
        public PetContainer PetContainer { get { return _petContainer; } }

        #region buff
        //神将buff
        private OverlordAttributeBuff _overlordBuff;
        
        //君主兵器buff
        private KingWeaponBuff _kingWeaponBuff;
        #endregion
        #endregion

        #region Action
        /// <summary>
        /// Raised after every recalculation made through ChangeCombatPower; Record recalculates
        /// without raising it.
        /// </summary>
        public event Action OnCombatPowerChanged;

        /// <summary>
        /// Raised with the role's InvisableLevel array when the invincible effect fires for a
        /// player who is alive in PlayerController or is the justice main player in PkManager.
        /// </summary>
        public event Action<int[]> OnInvincibleSkill;
        #endregion
        #region 生命周期

        public void Init(BasePlayer player, PetContainer petContainer)
        {
            // The id is UserId times 10 plus the occupation value, so user 1234 with an occupation
            // value of 2 gets 12342.
            base.Init(player.PlayerData.UserId*10 + (int)player.RoleData.RoleOccupation);
            // Removing before adding keeps a reused instance from running ResetMainAttribute twice
            // per buff change.
            Buffs.OnAttributeBuffChange -= ResetMainAttribute;
            Buffs.OnAttributeBuffChange += ResetMainAttribute;
            _player = player;
            _roleData = player.RoleData;
            _playerData = player.PlayerData;
            Camp = player.FightingCamp;
            _petContainer = petContainer;
            // ResetDamageAddtion reads the month card from _playerData, so these resets must come
            // after the fields above are set.
            ResetDamageBonus();
            ResetDamageAddtion();
            // Only the justice camp follows data changes and gets the snapshot objects; other
            // camps keep the values computed here.
            if (Camp == FightingCamp.Justice)
            {
                _playerData.OnShareCombatAttributeChange += UpdateMainAttribute;
                _playerData.OnGuildSkillChanged += RefreshGuildSkill;
                _playerData.OnGuildChanged += RefreshGuildSkill;
                _roleData.OnArtifactAndSuitChanged += UpdateMainAttribute;
                _roleData.OnSuperTreasureChanged += UpdateMainAttribute;
                _roleData.OnSuerperTreasureSkillChanged += SuperTreasureSkillChanged;
                _roleData.OnKingWeaponLevelChanged += RefreshKingWeaponAttribute;
                petContainer.OnPetCombateAttributeChanged += UpdateMainAttribute;
                _playerData.OnOverlordStateChanged += RefreshOverlordAttribute;
                _oldAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
                _oldPvPAttribute = new PvPAttribute();
            }
            // The parts must exist before InitMainStatus sums them. InitSpecialRing supplies
            // PvPAttribute, and the king weapon and overlord buffs must be created before
            // UpdateBaseStatus calls them. ResetStatus then fills hp and arms the abilities, and
            // InitTitleBar reads that hp, so it comes last.
            InitLevelAttribute();
            InitWingAttribute();
            InitEquipAttribute();
            InitSpecialRing();
            InitAttachAttribute();
            InitGuildData();
            InitKingWeaponAttribute();
            InitOverlordAttribute();
            InitMainStatus();
            ResetStatus();
            InitTitleBar(Camp);
        }

        public void Recycle()
        {
            // Reset rebuilds the main attribute from BaseAttribute and PvPAttribute, so it must
            // run while the pooled objects below are still held.
            Reset();
            _invincibleTime = 0;
            _hasReviveTimes = false;
            Buffs.OnAttributeBuffChange -= ResetMainAttribute;
            // The justice side takes off the data handlers that Init added and gives back its
            // snapshot, so a recycled status no longer follows the shared data.
            if (Camp == FightingCamp.Justice)
            {
                _playerData.OnShareCombatAttributeChange -= UpdateMainAttribute;
                _playerData.OnGuildSkillChanged -= RefreshGuildSkill;
                _playerData.OnGuildChanged -= RefreshGuildSkill;
                _roleData.OnArtifactAndSuitChanged -= UpdateMainAttribute;
                _roleData.OnSuperTreasureChanged -= UpdateMainAttribute;
                _roleData.OnSuerperTreasureSkillChanged -= SuperTreasureSkillChanged;
                _roleData.OnKingWeaponLevelChanged -= RefreshKingWeaponAttribute;
                _petContainer.OnPetCombateAttributeChanged -= UpdateMainAttribute;
                _playerData.OnOverlordStateChanged -= RefreshOverlordAttribute;
                SingletonObject<CombatAttributePool>.Instance.RecycleCombateAttribute(_oldAttribute);
                _oldAttribute = null;
            }
            // Each pooled part goes back to CombatAttributePool and its field is nulled, so this
            // instance keeps no reference to an object the pool can hand out again.
            SingletonObject<CombatAttributePool>.Instance.RecycleCombateAttribute(_levelBaseaAttribute);
            _levelBaseaAttribute = null;
            SingletonObject<CombatAttributePool>.Instance.RecycleCombateAttribute(_wingAttribute);
            _wingAttribute = null;
            SingletonObject<CombatAttributePool>.Instance.RecycleCombateAttribute(_attachAttribute);
            _attachAttribute = null;
            SingletonObject<CombatAttributePool>.Instance.RecycleCombateAttribute(BaseAttribute);
            BaseAttribute = null;
            // MainAttribute is not pooled here, so it is zeroed in place instead.
            MainAttribute.ResetValue(0, 0, 0, 0, 0, 0, 0);
            EquipmentSlots.Recycle();
            SpecialRingSlot.Recycle();
            _playerGuildSkill.Recycle();
            // The hp handler is removed before the title bar is recycled, so hp changes stop
            // reaching a bar that has been given back.
            OnHpChange -= _titleBar.UpdateHp;
            _titleBar.Recycle();
        }
        #endregion

        #region 战斗

        /// <summary>
        /// Stores the value as well as applying it, so UpdateLcc can reapply it after each rebuild.
        /// </summary>
        public override void SetLcc(float lcc)
        {
            base.SetLcc(lcc);
            _pvpLcc = lcc;
        }

        public void ResetLcc()
        {
            // Returns to the level value; this also overwrites the stored PvP value.
            SetLcc(_levelLcc);
        }

        private void UpdateLcc()
        {
            // Outside PvP nothing is reapplied. Inside PvP the stored value is set again and
            // GenerateCombatRate runs after it.
            if (MonoBehaviourSingleton<GameManager>.Instance.IsInPvP())
            {
               
                SetLcc(_pvpLcc);
                GenerateCombatRate();
            }
        }

        public void SetRivalDamageRate(Vector2 rate)
        {
            // x is the lower bound and y the upper bound.
            _minRivalAttackRate = rate.x;
            _maxRivalAttackRate = rate.y;
        }

        public void ResetStatus()
        {
			// Refills hp to the current max, then arms invincible only when a positive time exists
			// and revive only when a treasure grants it.
			_hp = MainAttribute.MaxHp;
            ChangeHp();
            _hasInvincibleAbility = _invincibleTime > 0;
            _hasReviveAbility = _hasReviveTimes;
        }
        #endregion

        #region 属性
     
        /// <summary>
        /// 初始化主角属性值
        /// </summary>
        private void InitMainStatus()
        {
            // UpdateBaseStatus starts by recycling BaseAttribute, so an object must be in place
            // before the first call.
            BaseAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            UpdateBaseStatus();
            // The main attribute is the new base plus PvP values in PvP; buffs are not added at
            // this step.
            MainAttribute.ResetValue(BaseAttribute);
            if (MonoBehaviourSingleton<GameManager>.Instance.IsInPvP())
            {
                MainAttribute.CombineAttribute(PvPAttribute);
            }
			_hp = MainAttribute.MaxHp;
            UpdateLcc();
            ChangeCombatPower();
        }

        /// <summary>
        /// 重置角色属性
        /// </summary>
        private void UpdateMainAttribute()
        {
            // Values are copied before the rebuild, because UpdateBaseStatus swaps BaseAttribute
            // for a new pooled object.
            _oldAttribute.ResetValue(BaseAttribute);
            UpdateBaseStatus();
            ResetMainAttribute();
            ChangeCombatPower();
            // The tip gets the changed attributes and the grade difference; grades of 1000 before
            // and 1200 after show 200.
            var changeValue = BaseAttribute - _oldAttribute;
            MonoBehaviourSingleton<TipControl>.Instance.ShowAttributeTip(_roleData.RoleOccupation, changeValue.GetChangeAttributeString(), GradeManager.GradeCombatArritbute(BaseAttribute) - GradeManager.GradeCombatArritbute(_oldAttribute));
        }

        private void UpdatePvpAttribute()
        {
            // Only combat power and the tip are updated here; MainAttribute takes up the new PvP
            // values at its next ResetMainAttribute.
            ChangeCombatPower();
            var changeValue = PvPAttribute - _oldPvPAttribute;
            MonoBehaviourSingleton<TipControl>.Instance.ShowAttributeTip(_roleData.RoleOccupation, changeValue.GetChangeAttributeString(), GradeManager.GradeCombatArritbute(PvPAttribute) - GradeManager.GradeCombatArritbute(_oldPvPAttribute));
            // The snapshot is taken after the tip, so the next change is measured from these
            // values.
            _oldPvPAttribute.ResetValue(PvPAttribute);
        }

        private void ResetMainAttribute()
        {
            // The hp fraction is taken before the max changes and applied after it. For example,
            // 500 of 1000 hp with a new max of 1200 gives 0.5 and then 600 hp; the cast to long
            // truncates any remainder.
            double percent = (double)Hp / MainAttribute.MaxHp;
            MainAttribute.ResetValue(BaseAttribute);
            if (MonoBehaviourSingleton<GameManager>.Instance.IsInPvP())
            {
                MainAttribute.CombineAttribute(PvPAttribute);
            }
            // Buffs are laid on last, over base and PvP values.
            if (HasBuff())
                MainAttribute.CombineAttribute(Buffs.BuffAttribute);
            UpdateLcc();
            _hp = (long)(MainAttribute.MaxHp * percent);
        }

        /// <summary>
        /// 刷新玩家当前属性值
        /// </summary>
        private void UpdateBaseStatus()
        {
            // The base attribute is rebuilt from scratch each time, the previous one going back to
            // the pool. The order is level, shared, artifact and suit, super treasure, attach,
            // equipment, wing, then pet. King weapon, guild skill and overlord bonuses then act on
            // that sum by reference, so they must stay after the plain additions.
            BaseAttribute.Recycle();
            BaseAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            BaseAttribute.ResetValue(_levelBaseaAttribute);
            BaseAttribute.CombineAttribute(_playerData.ShareCombatAttribute);
            BaseAttribute.CombineAttribute(_roleData.ArtifactAndSuitCombatAttribute);
            BaseAttribute.CombineAttribute(_roleData.SuperTreasureAttribute);
            BaseAttribute.CombineAttribute(_attachAttribute);
            BaseAttribute.CombineAttribute(EquipmentSlots.EquipAttribute);
            BaseAttribute.CombineAttribute(_wingAttribute);
            // Pet values count only while the player has an active pet.
            if (_playerData.HasAcitvePet)
            {
                BaseAttribute.CombineAttribute(_petContainer.PetCombatAttribute);
            }

            //君主兵器
            if (_roleData.KingWeaponLevel > 0)
            {
                _kingWeaponBuff.DotBuff(ref BaseAttribute);
            }

            _playerGuildSkill.DotAttribute(ref BaseAttribute);
            
            if (_roleData.GetBasePlayerData().IsOverlord)
            {
                _overlordBuff.DotBuff(ref BaseAttribute);
            }
        }
        #region KingWeapon
        private void InitKingWeaponAttribute()
        {
            // The buff object always exists so later calls can reach it, but it is filled only
            // when the level is above zero.
            _kingWeaponBuff = new KingWeaponBuff();
            if (_roleData.KingWeaponLevel > 0)
            {
                _kingWeaponBuff.Init(_roleData);
            }
        }

        private void RefreshKingWeaponAttribute()
        {
            // Re-filled at any level; UpdateBaseStatus still applies it only when the level is
            // above zero.
            _kingWeaponBuff.Init(_roleData);
            UpdateMainAttribute();
        }
        #endregion
        #region 神将
        private void InitOverlordAttribute()
        {
            // Same pattern as the king weapon: always created, filled only for an overlord.
            _overlordBuff = new OverlordAttributeBuff();
            if (_roleData.GetBasePlayerData().IsOverlord)
            {
                _overlordBuff.Init(_roleData);
            }
        }

        private void RefreshOverlordAttribute()
        {
            _overlordBuff.Init(_roleData);
            UpdateMainAttribute();
        }
        #endregion

        /// <summary>
        /// 翅膀属性
        /// </summary>
        private void InitWingAttribute()
        {
            // A pooled object; only a positive wing id writes values into it, otherwise its values
            // stay as they are.
            _wingAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            UpdateWingAttribute();
        }

        /// <summary>
        /// 等级对应属性
        /// </summary>
        private void InitLevelAttribute()
        {
            _levelBaseaAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            ResetLevelAttribute();
        }

        private void ResetLevelAttribute()
        {
            // Each occupation reads its own config table but follows the same steps. The level row
            // gives the attribute, Lcc and critical damage. With reincarnation, the reincarnation
            // row names a StandLv whose row is scaled stat by stat. StandLvList holds Lcc at 0,
            // attack 1, defence 2, hp 3, critical defence 4, agi 5, dex 6 and critical 7. The
            // switch has no default, so any other occupation leaves the level attribute and
            // _levelLcc unchanged.
            var rebornTime = _playerData.ReincarnationLevel;
            switch (_roleData.RoleOccupation)
            {
                case Occupation.Warrior:
                    var warriorAttributeConfig = RoleAttributeConfig.Get(_playerData.PlayerLevelMute);
                    _levelBaseaAttribute.ResetValue(warriorAttributeConfig.Hp, warriorAttributeConfig.Atk, warriorAttributeConfig.Def, warriorAttributeConfig.DexNum, warriorAttributeConfig.AgiNum, warriorAttributeConfig.CrtNum, warriorAttributeConfig.CrtDefNum);
                    _levelLcc = warriorAttributeConfig.Lcc;
                    SetCriticalDamage(warriorAttributeConfig.CrtDmg);
                    // Nothing below runs for a player who has not reincarnated.
                    if (rebornTime > 0)
                    {
                        var rebornAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
                        var rebornConfig = RebornConfig.Get(rebornTime);
                        warriorAttributeConfig = RoleAttributeConfig.Get(rebornConfig.StandLv);
                        // The StandLv row's Lcc is scaled by StandLvList[0] and added to the level
                        // value.
                        _levelLcc += warriorAttributeConfig.Lcc * rebornConfig.StandLvList[0];
                        // Each stat is floored after scaling; an attack of 250 with StandLvList[1]
                        // of 0.5 gives 125.
                        rebornAttribute.ResetValue(Convert.ToInt64(Mathf.Floor(warriorAttributeConfig.Hp * rebornConfig.StandLvList[3])), Mathf.FloorToInt(warriorAttributeConfig.Atk * rebornConfig.StandLvList[1]), Mathf.FloorToInt(warriorAttributeConfig.Def * rebornConfig.StandLvList[2])
                            , Convert.ToInt32(Math.Floor((double)(warriorAttributeConfig.DexNum * rebornConfig.StandLvList[6]))), Mathf.FloorToInt(warriorAttributeConfig.AgiNum * rebornConfig.StandLvList[5])
                            , Convert.ToInt32(Math.Floor((double)(warriorAttributeConfig.CrtNum * rebornConfig.StandLvList[7]))), Mathf.FloorToInt(warriorAttributeConfig.CrtDefNum * rebornConfig.StandLvList[4]));
                        // The level attribute is scaled before the reincarnation part is added, so
                        // that part is not scaled by StandLvPer.
                        _levelBaseaAttribute *= rebornConfig.StandLvPer;
                        // Data is read as pairs of attribute type and value. A length of 5 gives 2
                        // pairs, and the odd last element is skipped.
                        for (int i = 0; i < rebornConfig.Data.Length / 2; i++)
                        {
                            rebornAttribute.AddEquipAttribute((AttributeType)rebornConfig.Data[i * 2], rebornConfig.Data[i * 2 + 1]);
                        }
                        _levelBaseaAttribute.CombineAttribute(rebornAttribute);
                        // The temporary attribute goes back to the pool once its values are in the
                        // level attribute.
                        rebornAttribute.Recycle();
                    }
                    break;
                case Occupation.Wizard:
                    // Same steps as the warrior branch, using RoleAttribute2Config for both rows.
                    var wizardAttributeConfig = RoleAttribute2Config.Get(_playerData.PlayerLevelMute);
                    _levelBaseaAttribute.ResetValue(wizardAttributeConfig.Hp, wizardAttributeConfig.Atk, wizardAttributeConfig.Def, wizardAttributeConfig.DexNum, wizardAttributeConfig.AgiNum, wizardAttributeConfig.CrtNum, wizardAttributeConfig.CrtDefNum);
                    _levelLcc = wizardAttributeConfig.Lcc;
                    SetCriticalDamage(wizardAttributeConfig.CrtDmg);
                    if (rebornTime > 0)
                    {
                        var rebornAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
                        var rebornConfig = RebornConfig.Get(rebornTime);
                        wizardAttributeConfig = RoleAttribute2Config.Get(rebornConfig.StandLv);
                        _levelLcc += wizardAttributeConfig.Lcc * rebornConfig.StandLvList[0];
                        rebornAttribute.ResetValue(Convert.ToInt64(Mathf.Floor(wizardAttributeConfig.Hp * rebornConfig.StandLvList[3])), Mathf.FloorToInt(wizardAttributeConfig.Atk * rebornConfig.StandLvList[1]), Mathf.FloorToInt(wizardAttributeConfig.Def * rebornConfig.StandLvList[2])
                       , Convert.ToInt32(Math.Floor((double)(wizardAttributeConfig.DexNum * rebornConfig.StandLvList[6]))), Mathf.FloorToInt(wizardAttributeConfig.AgiNum * rebornConfig.StandLvList[5])
                            , Convert.ToInt32(Math.Floor((double)(wizardAttributeConfig.CrtNum * rebornConfig.StandLvList[7]))), Mathf.FloorToInt(wizardAttributeConfig.CrtDefNum * rebornConfig.StandLvList[4]));
                        _levelBaseaAttribute *= rebornConfig.StandLvPer;
                        for (int i = 0; i < rebornConfig.Data.Length / 2; i++)
                        {
                            rebornAttribute.AddEquipAttribute((AttributeType)rebornConfig.Data[i * 2], rebornConfig.Data[i * 2 + 1]);
                        }
                        _levelBaseaAttribute.CombineAttribute(rebornAttribute);
                        rebornAttribute.Recycle();
                    }
                    break;
                case Occupation.WitchHunter:
                    // Same steps as the warrior branch, using RoleAttribute3Config for both rows.
                    var witchHunterAttributeConfig = RoleAttribute3Config.Get(_playerData.PlayerLevelMute);
                    _levelBaseaAttribute.ResetValue(witchHunterAttributeConfig.Hp, witchHunterAttributeConfig.Atk, witchHunterAttributeConfig.Def, witchHunterAttributeConfig.DexNum, witchHunterAttributeConfig.AgiNum, witchHunterAttributeConfig.CrtNum, witchHunterAttributeConfig.CrtDefNum);
                    _levelLcc = witchHunterAttributeConfig.Lcc;
                    SetCriticalDamage(witchHunterAttributeConfig.CrtDmg);
                    if (rebornTime > 0)
                    {
                        var rebornAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
                        var rebornConfig = RebornConfig.Get(rebornTime);
                        witchHunterAttributeConfig = RoleAttribute3Config.Get(rebornConfig.StandLv);
                        _levelLcc += witchHunterAttributeConfig.Lcc * rebornConfig.StandLvList[0];
                        rebornAttribute.ResetValue(Convert.ToInt64(Mathf.Floor(witchHunterAttributeConfig.Hp * rebornConfig.StandLvList[3])), Mathf.FloorToInt(witchHunterAttributeConfig.Atk * rebornConfig.StandLvList[1]), Mathf.FloorToInt(witchHunterAttributeConfig.Def * rebornConfig.StandLvList[2])
                             , Convert.ToInt32(Math.Floor((double)(witchHunterAttributeConfig.DexNum * rebornConfig.StandLvList[6]))), Mathf.FloorToInt(witchHunterAttributeConfig.AgiNum * rebornConfig.StandLvList[5])
                            , Convert.ToInt32(Math.Floor((double)(witchHunterAttributeConfig.CrtNum * rebornConfig.StandLvList[7]))), Mathf.FloorToInt(witchHunterAttributeConfig.CrtDefNum * rebornConfig.StandLvList[4]));
                        _levelBaseaAttribute *= rebornConfig.StandLvPer;
                        for (int i = 0; i < rebornConfig.Data.Length / 2; i++)
                        {
                            rebornAttribute.AddEquipAttribute((AttributeType)rebornConfig.Data[i * 2], rebornConfig.Data[i * 2 + 1]);
                        }
                        _levelBaseaAttribute.CombineAttribute(rebornAttribute);
                        rebornAttribute.Recycle();
                    }
                    break;
                case Occupation.Crusader:
                    // Same steps as the warrior branch, using RoleAttribute4Config for both rows.
                    var crusadeAttributeConfig = RoleAttribute4Config.Get(_playerData.PlayerLevelMute);
                    _levelBaseaAttribute.ResetValue(crusadeAttributeConfig.Hp, crusadeAttributeConfig.Atk, crusadeAttributeConfig.Def, crusadeAttributeConfig.DexNum, crusadeAttributeConfig.AgiNum, crusadeAttributeConfig.CrtNum, crusadeAttributeConfig.CrtDefNum);
                    _levelLcc = crusadeAttributeConfig.Lcc;
                    SetCriticalDamage(crusadeAttributeConfig.CrtDmg);
                    if (rebornTime > 0)
                    {
                        var rebornAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
                        var rebornConfig = RebornConfig.Get(rebornTime);
                        crusadeAttributeConfig = RoleAttribute4Config.Get(rebornConfig.StandLv);
                        _levelLcc += crusadeAttributeConfig.Lcc * rebornConfig.StandLvList[0];
                        rebornAttribute.ResetValue(Convert.ToInt64(Mathf.Floor(crusadeAttributeConfig.Hp * rebornConfig.StandLvList[3])), Mathf.FloorToInt(crusadeAttributeConfig.Atk * rebornConfig.StandLvList[1]), Mathf.FloorToInt(crusadeAttributeConfig.Def * rebornConfig.StandLvList[2])
                            , Convert.ToInt32(Math.Floor((double)(crusadeAttributeConfig.DexNum * rebornConfig.StandLvList[6]))), Mathf.FloorToInt(crusadeAttributeConfig.AgiNum * rebornConfig.StandLvList[5])
                            , Convert.ToInt32(Math.Floor((double)(crusadeAttributeConfig.CrtNum * rebornConfig.StandLvList[7]))), Mathf.FloorToInt(crusadeAttributeConfig.CrtDefNum * rebornConfig.StandLvList[4]));
                        _levelBaseaAttribute *= rebornConfig.StandLvPer;
                        for (int i = 0; i < rebornConfig.Data.Length / 2; i++)
                        {
                            rebornAttribute.AddEquipAttribute((AttributeType)rebornConfig.Data[i * 2], rebornConfig.Data[i * 2 + 1]);
                        }
                        _levelBaseaAttribute.CombineAttribute(rebornAttribute);
                        rebornAttribute.Recycle();
                    }
                    break;
            }
        }

        /// <summary>
        /// 更新翅膀属性
        /// </summary>
        public void UpdateWing()
        {
            // Wing values must be refreshed first, because the rebuild copies them into the new
            // base.
            UpdateWingAttribute();
            UpdateMainAttribute();
        }

        private void UpdateWingAttribute()
        {
            var wingId = _roleData.GetWingId();
            if (wingId > 0)
            {
                var forgeWingConfig = ForgeWingConfig.Get(wingId);
                _wingAttribute.ResetValue(forgeWingConfig.Hp, forgeWingConfig.Atk, forgeWingConfig.Def, 0, 0, 0, 0);
            }
        }

        /// <summary>
        /// 初始化装备属性
        /// </summary>
        private void InitEquipAttribute()
        {
            // The slot object is reused across Init and Recycle cycles and only re-initialised.
            if (EquipmentSlots == null)
                EquipmentSlots = new PlayerEquipmentSlot();
            EquipmentSlots.Init(_playerData, _roleData);
            TipControl.ISEQUIPCHANGE = true;
            // Only the justice camp rebuilds its attributes when equipment changes.
            if (Camp == FightingCamp.Justice)
                EquipmentSlots.OnAttributeChange += UpdateMainAttribute;

        }

        private void InitSpecialRing()
        {
            if (SpecialRingSlot == null)
            {
                SpecialRingSlot = new PlayerSpecialRingSlot();
            }
            SpecialRingSlot.Init(_roleData);
            if (Camp == FightingCamp.Justice)
            {
                SpecialRingSlot.OnAttributeChange += UpdatePvpAttribute;
                // The first snapshot is taken here, so the first ring change tips only its own
                // difference.
                _oldPvPAttribute.ResetValue(PvPAttribute);
            }
        }

        #endregion

        #region 战力

        /// <summary>
        /// 技能等级提升事件
        /// </summary>
        public void UpdateSkillLevel()
        {
            // Power is read before the recalculation; going from 5000 to 5150 shows 150 with no
            // attribute text.
            var startPower = CombatPower;
            ChangeCombatPower();
            MonoBehaviourSingleton<TipControl>.Instance.ShowAttributeTip(_roleData.RoleOccupation, string.Empty, CombatPower - startPower);
        }

        private void ChangeCombatPower()
        {
            CalculateCombatPower();
            if (OnCombatPowerChanged != null)
                OnCombatPowerChanged();
        }

        private void CalculateCombatPower()
        {
            CombatPower = GradeManager.GradeCombatArritbute(BaseAttribute) + GradeManager.GetSkillGrade(_roleData) + GradeManager.GradeCombatArritbute(PvPAttribute);
        }
        #endregion

        #region 附加属性

        private void SuperTreasureSkillChanged(int skillId)
        {
            // Revive and invincible only set ability fields through AddAttach and trigger no
            // rebuild. Invincible keeps the larger value, so it cannot drop until a full
            // UpdateAttachAttribute, and a new revive is armed only at the next ResetStatus.
            if (skillId == (int)AttachAbilityType.Revive || skillId == (int)AttachAbilityType.Invincible)
            {
                AddAttach((AttachAbilityType)skillId, _roleData.ActiveTreasureSkills[skillId]);
            }
            else
            {
                UpdateAttachAttribute();
                UpdateMainAttribute();
            }
        }

        private void InitAttachAttribute()
        {
            _attachAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            UpdateAttachAttribute();
        }

        private void UpdateAttachAttribute()
        {
            // The keys are copied into an array, and the loop looks up each value by key.
            var skillIds = new int[_roleData.ActiveTreasureSkills.Count];
            _roleData.ActiveTreasureSkills.Keys.CopyTo(skillIds, 0);
            // Everything the loop sets is cleared first, including skill evolutions, so skills
            // that are no longer active drop out.
            _invincibleTime = 0;
            _hasReviveTimes = false;
            _attachAttribute.ResetValue(0, 0, 0, 0, 0, 0, 0);
            _roleData.ResetEvolveSkill();
            for (int i = 0; i < skillIds.Length; i++)
            {
                AddAttach((AttachAbilityType)skillIds[i], _roleData.ActiveTreasureSkills[skillIds[i]]);
            }
        }

        private void AddAttach(AttachAbilityType abilityType, int value)
        {
            switch (abilityType)
            {
                case AttachAbilityType.Attack:
                case AttachAbilityType.Defence:
                case AttachAbilityType.Hp:
                case AttachAbilityType.CriticalDefence:
                case AttachAbilityType.Agi:
                case AttachAbilityType.Dex:
                case AttachAbilityType.Critical:
                    // These types are cast straight to AttributeType, so the two enums must share
                    // these values.
                    _attachAttribute.AddEquipAttribute((AttributeType)abilityType, value);
                    break;
                case AttachAbilityType.Revive:
                    _hasReviveTimes = true;
                    _reviveRate = value * 0.01f;
                    break;
                case AttachAbilityType.Invincible:
                    // With several invincible sources, only the longest time is kept.
                    _invincibleTime = Mathf.Max(_invincibleTime, value);
                    break;
                case AttachAbilityType.WarriorSkillOneEvo:
                case AttachAbilityType.WarriorSkillTwoEvo:
                case AttachAbilityType.WarriorSkillThreeEvo:
                case AttachAbilityType.WarriorSkillFourEvo:
                case AttachAbilityType.WarriorSkillFiveEvo:
                    if (_roleData.RoleOccupation == Occupation.Warrior)
                    {
                        // The skill index is the enum value minus 101; a value of 103 gives index
                        // 2. The wizard and witch hunter branches subtract 201 and 301.
                        _roleData.EvolveSkill((int)abilityType - 101, value);
                    }
                    break;
                case AttachAbilityType.WarriorSkillAllEvo:
                    if (_roleData.RoleOccupation == Occupation.Warrior)
                    {
                        // The all-skills type raises each of the five skills by 1, whatever its
                        // own value is.
                        for (int i = 0; i < 5; i++)
                        {
                            _roleData.EvolveSkill(i,1);
                        }
                    }
                    break;
                case AttachAbilityType.WizardSkillOneEvo:
                case AttachAbilityType.WizardSkillTwoEvo:
                case AttachAbilityType.WizardSkillThreeEvo:
                case AttachAbilityType.WizardSkillFourEvo:
                case AttachAbilityType.WizardSkillFiveEvo:
                    if (_roleData.RoleOccupation == Occupation.Wizard)
                    {
                        _roleData.EvolveSkill((int)abilityType - 201, value);
                    }
                    break;
                case AttachAbilityType.WizardSkillAllEvo:
                    if (_roleData.RoleOccupation == Occupation.Wizard)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            _roleData.EvolveSkill(i,1);
                        }
                    }
                    break;
                case AttachAbilityType.WitchHunterSkillOneEvo:
                case AttachAbilityType.WitchHunterSkillTwoEvo:
                case AttachAbilityType.WitchHunterSkillThreeEvo:
                case AttachAbilityType.WitchHunterSkillFourEvo:
                case AttachAbilityType.WitchHunterSkillFiveEvo:
                    if (_roleData.RoleOccupation == Occupation.WitchHunter)
                    {
                        _roleData.EvolveSkill((int)abilityType - 301, value);
                    }
                    break;
                case AttachAbilityType.WitchHunterSkillAllEvo:
                    if (_roleData.RoleOccupation == Occupation.WitchHunter)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            _roleData.EvolveSkill(i,1);
                        }
                    }
                    break;
                default:
                    // Any type not listed only logs an error and changes nothing.
                    Debug.LogError("新附加属性，请添加");
                    break;
            }
        }
        #endregion
        #region 公会数据
        private void InitGuildData()
        {
            // The container is reused across cycles and only re-initialised.
            if (_playerGuildSkill == null)
                _playerGuildSkill = new PlayerGuildSkillContainer();
            _playerGuildSkill.Init(_playerData, _roleData);
        }

        private void RefreshGuildSkill(Occupation occupation)
        {
            // Occupation.None applies the change to every role; any other value applies only to
            // the matching occupation.
            if (occupation == Occupation.None || occupation == _roleData.RoleOccupation)
            {
                RefreshGuildSkill();
            }
        }

        private void RefreshGuildSkill()
        {
            // The guild attribute is refreshed before the rebuild, because UpdateBaseStatus
            // applies it to the new base.
            _playerGuildSkill.RefresAttribute();
            UpdateMainAttribute();
        }
        #endregion
        #region 称号

        private void InitTitleBar(FightingCamp fightingCamp)
        {
            // A title bar is taken from the pool under the "PTB" key, placed under the hub and set
            // to unit scale.
            var titleBar = MonoBehaviourSingleton<PoolHandler>.Instance.GetTitleBarPool().Spawn("PTB");
            titleBar.SetParent(TitleBarHubTransform, false);
            titleBar.localScale = GameConst.Vector3One;
            if (_titleBarHub == null)
            {
                _titleBarHub = TitleBarHubTransform.GetComponent<TitleBarHub>();
            }
            _titleBar = titleBar.GetComponent<PlayerTitleBar>();
            // The name text starts empty; ShowNameTitle fills it later.
            _titleBar.InitTitle(fightingCamp, string.Empty, GetHpStr(), _playerData.Appellation, GetHpPercent(), (int)_playerData.PlayerLevel, 0);
            // Hp changes reach the bar through this handler, which Recycle removes.
            OnHpChange += _titleBar.UpdateHp;
        }

        public void UpdateTileBarRotation()
        {
            // Forwards to the hub's Update so the bars follow the current rotation.
            _titleBarHub.Update();
        }

        public void EnableKillingMode(bool active)
        {
            _titleBar.SetKillingMode(active);
        }
        #endregion

        #region 伤害公式
        #region 吸血相关
      
        /// <summary>
        /// 吸血显示
        /// </summary>
        /// <param name="hp"></param>
        public override void LeechHp(long hp)
        {
            // The base does the healing; the floating "+" text appears only for the justice camp.
            base.LeechHp(hp);
            if (Camp == FightingCamp.Justice)
            {
                MonoBehaviourSingleton<DamageTextManager>.Instance.ShowPlayerCure(_player.GetTextPos(), "+" + hp);
            }
        }
        #endregion
        #region 受伤害相关

        /// <summary>
        /// Applies a player-versus-player hit and returns true only when the player ends up dead.
        /// Damage of at least the current hp kills and is capped at the hp left, so _tempDamage
        /// counts only hp actually lost. For example, 500 damage against 300 hp adds 300, not 500.
        /// </summary>
        public bool ApplyPvPDamage(long damage)
        {
            var orignalHp = (long)_hp;
            if (damage >= orignalHp)
            {
                _hp = 0;
                _tempDamage += orignalHp;
                Alive = false;
            }
            else
            {
                _hp = orignalHp - damage;
                _tempDamage += damage;
                Alive = true;
            }
            //判断无敌是否可以触发
            if (_hasInvincibleAbility && GetHpPercent() < 0.2f)
            {
                _hasInvincibleAbility = false;
                _canShowInvincibleText = true;
                AddBuff(SingletonObject<BuffPool>.Instance.GetInvincibleBuff(_invincibleTime));
                if (MonoBehaviourSingleton<PlayerController>.Instance.GetAlivePlayers().Contains(_player) || MonoBehaviourSingleton<PkManager>.Instance.JusticeMainPlayer == _player)
                {
                    if (OnInvincibleSkill != null)
                    {
                        OnInvincibleSkill(_roleData.InvisableLevel);
                    }
                }
                // A fatal hit is undone to 1 hp; the damage already added to _tempDamage stays
                // counted.
                if (!Alive)
                {
                    Alive = true;
                    _hp = 1;
                }
            }
            else
            //判断重生是否可以触发
        if (!Alive && _hasReviveAbility)
            {
                _hasReviveAbility = false;
                _canShowInvincibleText = false;
                AddBuff(SingletonObject<BuffPool>.Instance.GetInvincibleBuff(2));
                CureHp((long)(MainAttribute.MaxHp * _reviveRate));
                Alive = true;
                _tempDamage = _tempCureHp = 0;
                MonoBehaviourSingleton<DamageTextManager>.Instance.ShowRevive(_player.GetTextPos());
                MonoBehaviourSingleton<ParticleManager>.Instance.ShowParticle(ParticleType.PlayerReborn, _player.CacheTransform.position);
            }
            ChangeHp();
            // True means the player stays dead after invincible and revive have both been checked.
            return !Alive;
        }
        #endregion

        #region 清理数据

        /// <summary>
        /// 重置数据
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Buffs are cleared before ResetHp, so the rebuilt main attribute and refilled hp
            // contain no buff values.
            ClearBuff();
            ResetHp();
            ResetShield();
            ResetDamageAddtion();
            _tempDamage = _tempCureHp = 0;
        }


        /// <summary>
        /// 重新计算属性
        /// </summary>
        protected override void RefreshAttributeBuff()
        {
            // The hook from BaseStatus rebuilds the main attribute and keeps the current hp
            // fraction.
            ResetMainAttribute();
        }

        #endregion
        #endregion

        #region 等级和属性战斗力评级

        public override void Record()
        {
            // Power is recalculated without raising OnCombatPowerChanged, then sent with the id
            // and the damage total.
            CalculateCombatPower();
            MonoBehaviourSingleton<DamageManager>.Instance.AddData(GetId(), CombatPower, TempDamage);
        }
        #endregion

        #region PVP

        private void ResetShield()
        {
            PvPAttribute.ResetShield();
        }
        #endregion
        #region 中立城复活
        /// <summary>
        /// 回城需重置血量
        /// </summary>
        public void ResetHp()
        {
            // Rebuilds the main attribute first, then refills hp to the new max and re-arms the
            // abilities.
            ResetMainAttribute();
            ResetStatus();
        }

        public void SetHp(float percent)
        {
            // After ResetHp, Hp is the full max, so a max of 2000 and 0.25 gives 500; a percent of
            // 1 or more leaves hp full.
            ResetHp();
            if (percent < 1)
            {
				_hp = (long)(Hp * percent);
                ChangeHp();
            }
        }

        public void LevelUp()
        {
            // The static flag is cleared here and set to true in InitEquipAttribute.
            TipControl.ISEQUIPCHANGE = false;
            // The level part is recomputed first, because UpdateMainAttribute copies it into the
            // new base.
            ResetLevelAttribute();
            UpdateMainAttribute();
        }
        #endregion
        #region 调试代码
        public override string ToString()
        {
            return BaseAttribute.toString() + PvPAttribute.ToString();
        }
        #endregion

        #region 抽取出来接口

        public PlayerTitleBar GetPlayerTitleBar()
        {
            return _titleBar;
        }

        public void SetTitle(int titleId, int level)
        {
            _titleBar.UpdateTitle(titleId, level);
        }

        public void ShowNameTitle()
        {
            // Shows the level string, a space and the player name.
            _titleBar.UpdateNameAndLevel(_playerData.GetLevelString() + " " + _playerData.PlayerName);
        }

        public void HideNameTitle()
        {
            _titleBar.UpdateNameAndLevel(string.Empty);
            // Hiding the name also turns killing mode off.
            _titleBar.SetKillingMode(false);
        }
        #endregion

        #region 月卡
        /// <summary>
        /// 超级月卡伤害加10%，受到伤害减10%
        /// </summary>
        private void ResetDamageAddtion()
        {
            // Both the current and the Base values are written, so the base keeps the month card's
            // values as well.
            if (_playerData.IsMonthCardActive(MonthCardType.SuperCard))
            {
                DamageAddition = BaseDamageAddition = 1.1f;
                DamageReduction = BaseReductionAddition = 0.9f;
            }
            else
            {
                DamageAddition = BaseDamageAddition = 1;
                DamageReduction = BaseReductionAddition = 1;
            }
        }
        #endregion

        public bool IsInvincible()
        {
            // Reads the buff container, not the armed ability flags, so it is true only while an
            // invincible buff is active.
            return Buffs.IsInvincible;
        }

        public CombatAttribute GetBaseAttribute()
        {
            // Each UpdateBaseStatus replaces this reference, so a value fetched earlier is no
            // longer the current one after a rebuild.
            return BaseAttribute;
        }

        public bool CanShowInvincibleText()
        {
            return _canShowInvincibleText;
        }

        public override string GetHpStr()
        {
            return _hp.ToString();
        }

        public override float GetHpPercent()
        {
            // Both values are whole hp. A max hp of zero gives infinity or NaN here.
            return (long)_hp / (float)MainAttribute.MaxHp;
        }

    }
}
