using System;
using Assets.Scripts.Core.Damage;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Pet;
using Assets.Scripts.Core.Skill;
using Assets.Scripts.General;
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

        protected PlayerState CurrentState { get; private set; }

        #endregion

        public virtual void Init(BasePlayerData playerData, RoleData roleData, FightingCamp fightingCamp,
            PetContainer petContainer)
        {
            throw new NotImplementedException();
        }

        public abstract void ChangeWeapon(int weaponId);

        public abstract void UpdateSkill(PlayerSkillType skillType);

        protected abstract void BindingAnimEvent();

        protected abstract void UnBindingAnimEvent();

        protected abstract void OnAttack();

        #region 动作

        protected virtual void ResetAnimState()
        {
            throw new NotImplementedException();
        }

        protected virtual void SetAnimState(DarkAnimationState state, int param = 0)
        {
            throw new NotImplementedException();
        }

        protected virtual void StopAnim()
        {
            throw new NotImplementedException();
        }

        protected void AnimEventOnAttackEnd()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region 战斗

        public bool IsAlive()
        {
            return MainPlayerStatus.IsAlive();
        }

        public void TakeDamage(BaseDamage damage)
        {
            throw new NotImplementedException();
        }

        protected BaseDamage GetDamage()
        {
            throw new NotImplementedException();
        }

        protected void CheckEnemy()
        {
            throw new NotImplementedException();
        }

        public void StartAttack()
        {
            throw new NotImplementedException();
        }

        public void StopAction()
        {
            throw new NotImplementedException();
        }

        public void StartOver(bool value)
        {
            throw new NotImplementedException();
        }

        public void TransEnd(bool isIn)
        {
            throw new NotImplementedException();
        }

        public void Recycle()
        {
            throw new NotImplementedException();
        }

        #endregion

        public Vector3 GetTextPos()
        {
            throw new NotImplementedException();
        }

        public int GetSkillId(int index)
        {
            throw new NotImplementedException();
        }
    }
}
