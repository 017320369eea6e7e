/*
 * Crusader player. Init binds its three basic attack particles to the three attack skills, and
 * BindingAnimEvent routes the model's PlayerAnimEvent calls to the handlers here. A basic attack's
 * damage frame builds a pooled damage from this player's status and level and applies it to
 * TartgetEnemy. Skill damage frames go to PlayerSkill.CastSkill, and skill-end frames reset the
 * skill animation and look for a new enemy once the skill is over. Animation state calls run the
 * base version first, then forward to CurrentModel when one exists.
 */
#region

using Assets.Scripts.Audio;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Pet;
using Assets.Scripts.Core.Skill;
using Assets.Scripts.General;
using UnityEngine;

#endregion

namespace Assets.Scripts.Core.Player
{
	public class Crusader : BasePlayer
	{
		public override void ChangeWeapon(int weaponId)
		{
			// A recycled player ignores weapon changes.
			if (IsRecycle)
			{
				return;
			}
			CurrentModel.SetWeapon(RoleOccupation, weaponId);
		}

		public override void Init(BasePlayerData playerData, RoleData roleData, FightingCamp fightingCamp,
			PetContainer petContainer)
		{
			base.Init(playerData, roleData, fightingCamp, petContainer);
			PlayerSkill.BindingSkillParticle(ParticleType.CrusaderAttack1, PlayerSkillType.CrusaderAttack1);
			PlayerSkill.BindingSkillParticle(ParticleType.CrusaderAttack2, PlayerSkillType.CrusaderAttack2);
			PlayerSkill.BindingSkillParticle(ParticleType.CrusaderAttack3, PlayerSkillType.CrusaderAttack3);
		}

		protected override void BindingAnimEvent()
		{
			PlayerAnimEvent animEvent = CurrentModel.GetComponent<PlayerAnimEvent>();
			animEvent.OnShowSkillParticle += AnimEventShowSkillParticle;
			animEvent.OnHideSkillParticle += AnimEventHideSkillParticle;
			animEvent.OnSkillEnd += AnimEventOnSkillEnd;
			animEvent.OnSkillDamageFrame += AnimEventOnSkillDamageFrame;
			animEvent.OnAttackEnd += AnimEventOnAttackEnd;
			animEvent.OnDamageFrame += DamageFrame;
		}

		/// <summary>
		/// Must remove exactly the handlers that BindingAnimEvent added, or the model's events keep
		/// calling this player.
		/// </summary>
		protected override void UnBindingAnimEvent()
		{
			PlayerAnimEvent animEvent = CurrentModel.GetComponent<PlayerAnimEvent>();
			animEvent.OnShowSkillParticle -= AnimEventShowSkillParticle;
			animEvent.OnHideSkillParticle -= AnimEventHideSkillParticle;
			animEvent.OnSkillEnd -= AnimEventOnSkillEnd;
			animEvent.OnSkillDamageFrame -= AnimEventOnSkillDamageFrame;
			animEvent.OnAttackEnd -= AnimEventOnAttackEnd;
			animEvent.OnDamageFrame -= DamageFrame;
		}

		public override void UpdateSkill(PlayerSkillType skillType)
		{
		}

		private void DamageFrame()
		{
			// Records the time of this hit in LastSateTime.
			LastSateTime = Time.time;
			MonoBehaviourSingleton<SoundManager>.Instance.PlaySkillSound(
				MonoBehaviourSingleton<ParticleManager>.Instance.GetParticleName(ParticleType.CrusaderAttack1), CacheTransform.position);
			// The sound plays even when there is no living target, but damage is applied only to a
			// living one.
			if (TartgetEnemy != null && TartgetEnemy.IsAlive())
			{
				var damage = GetDamage();
				damage.Reset(MainPlayerStatus, MainPlayerStatus.MainAttribute, (int)PlayerData.PlayerLevel, null);
				TartgetEnemy.TakeDamage(damage);
				// The damage object goes back to its pool right after TakeDamage, so it is valid
				// only during that call.
				damage.Recycle();
			}
		}

		/// <summary>
		/// 外部调用的技能显示
		/// </summary>
		/// <param name="skillId"></param>
		private void AnimEventShowSkillParticle(int skillId)
		{
			switch ((PlayerSkillType)skillId)
			{
				case PlayerSkillType.CrusaderAttack1:
				case PlayerSkillType.CrusaderAttack2:
				case PlayerSkillType.CrusaderAttack3:
					// Basic attacks show their particle in any state. The index passed is the id's
					// last two decimal digits, so an id of 105 selects 5.
					PlayerSkills.ActiveSkillParicle(skillId % 100, true);
					break;
				case PlayerSkillType.CrusaderSheildBash:
				case PlayerSkillType.CrusaderThunderClap:
				case PlayerSkillType.CrusaderSheildWall:
				case PlayerSkillType.CrusaderDivineBlessing:
				case PlayerSkillType.CrusaderDivineStorm:
					// These five skills show their particle only while in the CastSkill state; ids
					// not listed here are ignored.
					if (CurrentState == PlayerState.CastSkill)
					{
						PlayerSkills.ActiveSkillParicle(skillId % 100, true);
					}
					break;
			}
		}

		private void AnimEventHideSkillParticle(int skillId)
		{
			// Hiding uses the same % 100 index with no state check, so any id is hidden.
			PlayerSkills.ActiveSkillParicle(skillId % 100, false);
		}

		/// <summary>
		/// 技能伤害帧.
		/// </summary>
		/// <param name="skillId">Skill identifier.</param>
		private void AnimEventOnSkillDamageFrame(int skillId)
		{
			PlayerSkill.CastSkill(skillId, TartgetEnemy);
		}

		/// <summary>
		/// 技能结束.
		/// </summary>
		private void AnimEventOnSkillEnd(int skillId)
		{
			AnimationController.ResetSkill();
			// Only a finished skill triggers a new enemy search.
			if (PlayerSkill.IsSkillEnd(skillId))
			{
				CheckEnemy();
			}
		}

		protected override void OnAttack()
		{
		}

		/// <summary>
		/// 战士.
		/// 重置动作.
		/// </summary>
		protected override void ResetAnimState()
		{
			base.ResetAnimState();
			// Unity's object test also treats a destroyed model as absent.
			if (CurrentModel)
			{
				CurrentModel.ResetAnimState();
			}
		}

		/// <summary>
		/// 战士设置动作.
		/// </summary>
		/// <param name="state">State.</param>
		/// <param name="param">Parameter.</param>
		protected override void SetAnimState(DarkAnimationState state, int param = 0)
		{
			base.SetAnimState(state, param);
			if (CurrentModel)
			{
				CurrentModel.SetAnimState(state, param);
			}
		}

		/// <summary>
		/// 战士停止动作.
		/// </summary>
		protected override void StopAnim()
		{
			base.StopAnim();
			if (CurrentModel)
			{
				CurrentModel.StopAnim();
			}
		}
	}
}
