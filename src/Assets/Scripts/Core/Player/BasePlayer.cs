using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Damage;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Pet;
using Assets.Scripts.Core.Skill;
using Assets.Scripts.General;
using PathologicalGames;
using UnityEngine;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// A player character in the scene: its data, status, skills, model and attack cycle.
    /// </summary>
    public abstract class BasePlayer : CacheGameObjectMonoBehaviour, IDamageable
    {
        #region Member

        protected bool IsRecycle;
        protected PlayerModel CurrentModel;
        protected float LastSateTime;
        protected IDamageable TartgetEnemy;

        public Occupation RoleOccupation
        {
            get { return RoleData.RoleOccupation; }
        }

        public RoleData RoleData { get; private set; }

        public BasePlayerData PlayerData { get; private set; }

        public FightingCamp FightingCamp { get; private set; }

        public PlayerStatus MainPlayerStatus { get; private set; }

        public PlayerSkillContainer PlayerSkills
        {
            get { return PlayerSkill; }
        }

        protected PlayerSkillContainer PlayerSkill { get; private set; }

        protected AnimationController AnimationController { get; private set; }

        protected PlayerState CurrentState
        {
            get { return AnimationController.PlayerState; }
        }

        /// <summary>
        /// The players active in the scene, where CheckEnemy looks for enemies.
        /// </summary>
        private static readonly List<BasePlayer> ScenePlayers = new List<BasePlayer>();

        /// <summary>
        /// GameConfigConfig rows 4002-4004: damage percent per level of gap, the least and the most.
        /// </summary>
        private const int LevelGapConfig = 4002;

        #endregion

        /// <summary>
        /// Binds the player to its data and side, takes the model and status from its object and
        /// sets up the status at the level's Lcc.
        /// </summary>
        public virtual void Init(BasePlayerData playerData, RoleData roleData, FightingCamp fightingCamp,
            PetContainer petContainer)
        {
            PlayerData = playerData;
            RoleData = roleData;
            FightingCamp = fightingCamp;
            IsRecycle = false;
            CurrentModel = GetComponentInChildren<PlayerModel>();
            MainPlayerStatus = GetComponent<PlayerStatus>();
            if (PlayerSkill == null)
            {
                PlayerSkill = new PlayerSkillContainer(this);
                AnimationController = new AnimationController();
            }
            BindingAnimEvent();
            MainPlayerStatus.Init(this, petContainer);
            MainPlayerStatus.ResetLcc();
        }

        public abstract void ChangeWeapon(int weaponId);

        public abstract void UpdateSkill(PlayerSkillType skillType);

        protected abstract void BindingAnimEvent();

        protected abstract void UnBindingAnimEvent();

        protected abstract void OnAttack();

        #region 动作

        protected virtual void ResetAnimState()
        {
            AnimationController.SetState(DarkAnimationState.Idle, 0);
        }

        protected virtual void SetAnimState(DarkAnimationState state, int param = 0)
        {
            AnimationController.SetState(state, param);
        }

        protected virtual void StopAnim()
        {
            AnimationController.SetState(DarkAnimationState.Idle, 0);
        }

        protected void AnimEventOnAttackEnd()
        {
            CheckEnemy();
        }

        private void OnEnable()
        {
            ScenePlayers.Add(this);
        }

        private void OnDisable()
        {
            ScenePlayers.Remove(this);
        }

        #endregion

        #region 战斗

        public bool IsAlive()
        {
            return MainPlayerStatus.IsAlive();
        }

        /// <summary>
        /// Works the hit out in the order of LogKey's entries, logs it under the attacker and shows
        /// its number; a miss or an invincible target takes nothing.
        /// </summary>
        public void TakeDamage(BaseDamage damage)
        {
            BaseStatus attacker = damage.MainStatus;
            DamageLog log = AddLog(attacker, damage.Index);
            damage.Log = log;
            bool isHit = MainPlayerStatus.IsHit(attacker.Dex);
            log.SetHit(isHit);
            if (!isHit)
            {
                ShowDamageText(attacker, null, false);
            }
            else if (MainPlayerStatus.IsInvincible())
            {
                log.SetInvincible(true);
                if (MainPlayerStatus.CanShowInvincibleText())
                {
                    MonoBehaviourSingleton<DamageTextManager>.Instance.ShowInvincible(GetTextPos());
                }
            }
            else
            {
                ApplyHit(damage, log);
            }
        }

        private void ApplyHit(BaseDamage damage, DamageLog log)
        {
            PlayerStatus status = MainPlayerStatus;
            BaseStatus attacker = damage.MainStatus;
            long attack = damage.GetAttack();
            log.SetAttak(attack);
            long baseDamage = Math.Max(attack - (long)status.MainAttribute.Def, 1);
            log.SetBaseDamage(baseDamage);
            long correctDamage = (long)(baseDamage * GetLevelRate(damage.LevelGap - PlayerData.PlayerLevel));
            log.SetCorrectDamage(correctDamage);
            float value = correctDamage * damage.DamageRate;
            log.SetSkillRate(damage.DamageRate);
            value *= 1 + attacker.DamageBonus;
            log.SetBuffAdd(attacker.DamageBonus);
            value *= attacker.DamageAddition;
            log.SetAggAdd(attacker.DamageAddition);
            value *= status.DamageReduction;
            log.SetAggRed(status.DamageReduction);
            value += status.MainAttribute.MaxHp * damage.HpRate;
            log.SetHpRate(damage.HpRate);
            bool isCritical = status.IsCrt(attacker.Crt);
            log.SetCrt(isCritical);
            if (isCritical)
            {
                value *= attacker.GetCriticalDamage();
            }
            long finalDamage = Math.Max((long)value, 1);
            long hpDamage = finalDamage;
            if (damage is PlayerDamage)
            {
                // The shield takes the hit first; what it keeps is logged in a log of its own.
                long shieldDamage = Math.Min(status.PvPAttribute.Shield, finalDamage);
                hpDamage -= shieldDamage;
                log.SetFireDamage(hpDamage);
                if (shieldDamage > 0)
                {
                    status.PvPAttribute.Shield -= shieldDamage;
                    log.SetShieldDamage(shieldDamage);
                    AddLog(attacker, damage.Index).SetAddShield(status.PvPAttribute.Shield);
                    MonoBehaviourSingleton<DamageTextManager>.Instance.ShowPlayerOffsetDamage(GetTextPos(), shieldDamage);
                }
                status.ApplyPvPDamage(hpDamage);
            }
            else
            {
                status.ApplyDamage(hpDamage);
            }
            if (damage.IsLeech)
            {
                long leech = (long)(hpDamage * damage.LeechRate);
                attacker.LeechHp(leech);
                AddLog(attacker, damage.Index).SetLeechHp(leech);
            }
            log.SetLastDamage(finalDamage);
            ShowDamageText(attacker, hpDamage.ToString(), isCritical);
            if (!IsAlive())
            {
                SetAnimState(DarkAnimationState.Death);
            }
        }

        private static float GetLevelRate(int levelGap)
        {
            return Mathf.Clamp(1f + levelGap * GameConfigConfig.Get(LevelGapConfig).Value * 0.01f,
                GameConfigConfig.Get(LevelGapConfig + 1).Value * 0.01f, GameConfigConfig.Get(LevelGapConfig + 2).Value * 0.01f);
        }

        /// <summary>
        /// A log of a hit on this player, kept under the attacker.
        /// </summary>
        private DamageLog AddLog(BaseStatus attacker, int index)
        {
            DamageManager manager = MonoBehaviourSingleton<DamageManager>.Instance;
            DamageLog log = manager.GetFreeLog(attacker.GetId(), MainPlayerStatus.GetId(), index);
            manager.AddLog(attacker.GetId(), log);
            return log;
        }

        /// <summary>
        /// The player side's hits show player texts, the others' enemy texts; no text is a miss.
        /// </summary>
        private void ShowDamageText(BaseStatus attacker, string text, bool isCritical)
        {
            DamageTextManager texts = MonoBehaviourSingleton<DamageTextManager>.Instance;
            Vector3 pos = GetTextPos();
            if (attacker.FightCamp == FightingCamp.Justice)
            {
                if (text == null)
                {
                    texts.ShowPlayerMiss(pos);
                }
                else if (isCritical)
                {
                    texts.ShowPlayerCrtDamageText(pos, text);
                }
                else
                {
                    texts.ShowPlayerDamageText(pos, text);
                }
            }
            else if (text == null)
            {
                texts.ShowEnemyMiss(pos);
            }
            else if (isCritical)
            {
                texts.ShowEnemyCrtDamageText(pos, text);
            }
            else
            {
                texts.ShowEnemyDamageText(pos, text);
            }
        }

        /// <summary>
        /// A pooled damage record, in PvP one that carries this player's PvP attribute.
        /// </summary>
        public BaseDamage GetDamage()
        {
            DamageManager manager = MonoBehaviourSingleton<DamageManager>.Instance;
            if (MonoBehaviourSingleton<GameManager>.Instance.IsInPvP())
            {
                return manager.GetFreePvPDamage(MainPlayerStatus.PvPAttribute);
            }
            return manager.GetFreeDamage();
        }

        /// <summary>
        /// Keeps a living target or takes the nearest living enemy, then attacks it; idles when
        /// there is none. The evil side fights everyone else.
        /// </summary>
        protected void CheckEnemy()
        {
            if (TartgetEnemy == null || !TartgetEnemy.IsAlive())
            {
                BasePlayer nearest = null;
                foreach (BasePlayer player in ScenePlayers)
                {
                    if (player.MainPlayerStatus != null && player.IsAlive() && (player.FightingCamp == FightingCamp.Evils) != (FightingCamp == FightingCamp.Evils)
                        && (nearest == null || Vector3.Distance(CacheTransform.position, player.CacheTransform.position) < Vector3.Distance(CacheTransform.position, nearest.CacheTransform.position)))
                    {
                        nearest = player;
                    }
                }
                TartgetEnemy = nearest;
            }
            if (TartgetEnemy != null)
            {
                SetAnimState(DarkAnimationState.Attack);
                OnAttack();
            }
            else
            {
                ResetAnimState();
            }
        }

        public void StartAttack()
        {
            CheckEnemy();
        }

        public void StopAction()
        {
            TartgetEnemy = null;
            StopAnim();
        }

        /// <summary>
        /// Starts the fight over at full status with skills reset; attacks at once when attack is true.
        /// </summary>
        public void StartOver(bool attack)
        {
            StopAction();
            MainPlayerStatus.Reset();
            PlayerSkill.ResetSkill();
            if (attack)
            {
                StartAttack();
            }
        }

        /// <summary>
        /// The end of a transfer: a player come in shows its name title, one gone out hides it.
        /// </summary>
        public void TransEnd(bool isIn)
        {
            if (isIn)
            {
                MainPlayerStatus.ShowNameTitle();
            }
            else
            {
                MainPlayerStatus.HideNameTitle();
            }
        }

        /// <summary>
        /// Unbinds the model, recycles the status and gives the object back to the player pool.
        /// </summary>
        public void Recycle()
        {
            IsRecycle = true;
            UnBindingAnimEvent();
            MainPlayerStatus.Recycle();
            PoolManager.Pools[PlayerFactory.PoolName].Despawn(CacheTransform);
        }

        #endregion

        /// <summary>
        /// Where texts over the player show: the title bar hub's resting place.
        /// </summary>
        public Vector3 GetTextPos()
        {
            return CacheTransform.position + MainPlayerStatus.TitleBarHubTransform.localPosition;
        }

        /// <summary>
        /// The id of the role's skill at the 1-based index; the three basic attacks come first.
        /// </summary>
        public int GetSkillId(int index)
        {
            return (int)RoleOccupation * 100 + 3 + index;
        }
    }
}
