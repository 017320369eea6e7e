/*
 * Turns calls on a model into C# events: each public method raises its matching event if anything
 * is subscribed, passing the skill id where there is one.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Core.Player
{
	/// <summary>
	/// 角色动画响应事件
	/// </summary>
	public class PlayerAnimEvent : MonoBehaviour
	{
		/// <summary>
		/// 攻击动作结束
		/// </summary>
		public event Action OnAttackEnd;

		/// <summary>
		/// 技能动作结束
		/// </summary>
		public event Action<int> OnSkillEnd;

		/// <summary>
		/// 普通攻击伤害帧
		/// </summary>
		public event Action OnDamageFrame;

		/// <summary>
		/// 技能攻击伤害帧
		/// </summary>
		public event Action<int> OnSkillDamageFrame;

		/// <summary>
		/// 加载技能特效
		/// </summary>
		public event Action<int> OnShowSkillParticle;

		/// <summary>
		/// 隐藏技能特效
		/// </summary>
		public event Action<int> OnHideSkillParticle;

		/// <summary>
		/// 显示死亡特效
		/// </summary>
		public event Action OnShowDeathParticle;


		public void AttackEnd()
		{
			// With no subscribers the call does nothing; the same holds for every method below.
			if (OnAttackEnd != null)
			{
				OnAttackEnd();
			}
		}

		public void DamageFrame()
		{
			if (OnDamageFrame != null)
			{
				OnDamageFrame();
			}
		}

		/// <summary>
		/// Crusader checks its state only on show, so a hide call for the same id always goes
		/// through.
		/// </summary>
		public void ShowSkillParticle(int skillId)
		{
			if (OnShowSkillParticle != null)
			{
				OnShowSkillParticle(skillId);
			}
		}

		public void HideSkillParticle(int skillId)
		{
			if (OnHideSkillParticle != null)
			{
				OnHideSkillParticle(skillId);
			}
		}

		public void SkillEnd(int skillId)
		{
			if (OnSkillEnd != null)
			{
				OnSkillEnd(skillId);
			}
		}

		public void SkillDamageFrame(int skillId)
		{
			if (OnSkillDamageFrame != null)
			{
				OnSkillDamageFrame(skillId);
			}
		}

		/// <summary>
		/// Crusader does not subscribe to OnShowDeathParticle, so on its models this call has no
		/// effect.
		/// </summary>
		public void ShowDeathParticle()
		{
			if (OnShowDeathParticle != null)
			{
				OnShowDeathParticle();
			}
		}
	}
}
