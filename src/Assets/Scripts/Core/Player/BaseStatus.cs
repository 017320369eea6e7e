/*
 * Holds one combatant's hit points, alive flag, buffs and its hit, dodge, crit and crit-resistance
 * rates, and rolls hit and crit checks against an opponent's values. Init must run first. It takes
 * a CombatAttribute from the pool, records the title bar's resting position and creates a
 * BuffContainer whose change events drive the Refresh handlers. Those handlers copy buff totals
 * into the addition fields, and the addition setters recompute the matching rate from
 * MainAttribute and the level coefficient. Damage and healing go through ApplyDamage and CureHp,
 * which clamp hp, tally the amounts and report through OnHpChange.
 */
#region

using Assets.Scripts.Core.Buffs;
using Assets.Scripts.Core.Buffs.Base;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

#endregion

namespace Assets.Scripts.Core.Player
{
	/// <summary>   
	///     角色状态.
	/// </summary>
	public abstract class BaseStatus : MonoBehaviour
	{
		/// <summary>
		///     攻击范围.
		/// </summary>
		[Header("攻击范围")]
		public float AttackRange = 2f;

		/// <summary>
		///     移动速度.
		/// </summary>
		[Header("移动速度")]
		public float MoveSpeed = 3f;

		public Transform TitleBarHubTransform;

		/// <summary>
		/// Captured in the first Init and restored by SetTitleBarVisiabe. Hiding moves the bar away
		/// rather than deactivating it.
		/// </summary>
		private Vector3 _titlePos;

		/// <summary>
		///     阵营.
		/// </summary>
		protected FightingCamp Camp;


		/// <summary>
		///     玩家当前生命.
		/// </summary>
		protected ObscuredLong _hp;

		/// <summary>
		/// In this class only a lethal ApplyDamage clears it; Init, Reset and a non-lethal hit set
		/// it back to true.
		/// </summary>
		protected ObscuredBool Alive;

		//角色buff
		protected BuffContainer Buffs;

		/// <summary>
		/// While set, ApplyDamage ignores hits and the hp display reads as infinite and full. Only
		/// Init clears it.
		/// </summary>
		private bool infiniteHp;

		/// <summary>
		/// Copied from the buff container by RefreshDamageBonus, zeroed by ResetDamageBonus and
		/// exposed as DamageBonus.
		/// </summary>
		private float _damageBouns;

		/// <summary>
		///     角色基础属性.
		/// </summary>
		protected CombatAttribute BaseAttribute;

		/// <summary>
		///     最终属性.
		/// </summary>
		private CombatAttribute _mainAttribute;

		/// <summary>
		///     角色等级系数.
		/// </summary>
		private float _lcc;

		/// <summary>
		///     命中.
		/// </summary>
		private float _dex;

		/// <summary>
		///     闪避.
		/// </summary>
		private float _agi;

		/// <summary>
		///     暴击率.
		/// </summary>
		private float _crt;

		/// <summary>
		///     免爆.
		/// </summary>
		private float _crtDef;

		/// <summary>
		///     命中附加属性（内部道具等）
		/// </summary>
		private ObscuredFloat _dexAddition;

		/// <summary>
		///     闪避附加属性.
		/// </summary>
		private ObscuredFloat _agiAddition;

		/// <summary>
		///     暴击附加属性.
		/// </summary>
		private ObscuredFloat _crtAddition;

		/// <summary>
		///     免爆附加属性.
		/// </summary>
		private ObscuredFloat _crtDefAddition;

		/// <summary>
		///     伤害附加属性.
		/// </summary>
		private ObscuredFloat _damageAddition;

		/// <summary>
		///     免伤附加属性.
		/// </summary>
		private ObscuredFloat _damageReduction;

		/// <summary>
		///     基础伤害附加(玩家有)
		/// </summary>
		protected ObscuredFloat BaseDamageAddition = 1;

		/// <summary>
		///     基础伤害削减（玩家有）
		/// </summary>
		protected ObscuredFloat BaseReductionAddition = 1;

		/// <summary>
		///     默认暴击加成.
		/// </summary>
		private ObscuredFloat _criticalDamage;

		protected int ComId;

		private int _modelId;


		/// <summary>
		/// Running total of hp actually removed; a killing blow adds only the hp that remained.
		/// GenerateCombatRate zeroes it.
		/// </summary>
		protected long _tempDamage;

		/// <summary>
		/// Running total of hp actually restored by CureHp, excluding any amount above MaxHp.
		/// </summary>
		protected long _tempCureHp;

		/// <summary>
		///     当前血量.
		/// </summary>
		public long Hp
		{
			get { return _hp; }
		}

		/// <summary>
		///     阵营.
		/// </summary>
		public FightingCamp FightCamp
		{
			get { return Camp; }
		}

		/// <summary>
		///     伤害加成.
		/// </summary>
		public float DamageBonus
		{
			get { return _damageBouns; }
		}

		/// <summary>
		///     主要属性.
		/// </summary>
		public CombatAttribute MainAttribute
		{
			get { return _mainAttribute; }
			set { _mainAttribute = value; }
		}

		/// <summary>
		///     命中，外部使用.
		/// </summary>
		public float Dex
		{
			get { return _dex; }
		}

		/// <summary>
		///     暴击，外部使用.
		/// </summary>
		public float Crt
		{
			get { return _crt; }
		}

		/// <summary>
		///     伤害量.
		/// </summary>
		public long TempDamage
		{
			// Net loss: with 300 damage taken and 120 healed this reports 180.
			get { return _tempDamage - _tempCureHp; }
		}

		/// <summary>
		/// 治疗量.
		/// </summary>
		protected long TempCureHp
		{
			get { return _tempCureHp; }
			set { _tempCureHp = value; }
		}

		/// <summary>
		/// 模型ID
		/// </summary>
		public int ModelId
		{
			get { return _modelId; }
			set { _modelId = value; }
		}

		public float DamageAddition
		{
			get { return _damageAddition; }
			protected set { _damageAddition = value; }
		}

		public float DamageReduction
		{
			get { return _damageReduction; }
			protected set { _damageReduction = value; }
		}

		/// <summary>
		/// Each addition setter stores the value and then recomputes its rate, so assignments must
		/// go through the property rather than the field to keep the rate current.
		/// </summary>
		private float DexAddition
		{
			get { return _dexAddition; }
			set
			{
				_dexAddition = value;
				ResetDex();
			}
		}

		private float AgiAddition
		{
			get { return _agiAddition; }
			set
			{
				_agiAddition = value;
				ResetAgi();
			}
		}

		private float CrtAddition
		{
			get { return _crtAddition; }
			set
			{
				_crtAddition = value;
				ResetCrt();
			}
		}

		private float CrtDefAddition
		{
			get { return _crtDefAddition; }
			set
			{
				_crtDefAddition = value;
				ResetCrtDef();
			}
		}

		public event System.Action<string, float> OnHpChange;

		/// <summary>
		/// 初始化.
		/// </summary>
		/// <param name="id">Identifier.</param>
		protected void Init(int id)
		{
			ComId = id;
			// Only the first Init draws a pooled attribute and records the title bar position;
			// later calls keep both.
			if (_mainAttribute == null)
			{
				_mainAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
				_titlePos = TitleBarHubTransform.localPosition;
			}
			// Handlers are subscribed once, so calling Init again on a reused object does not
			// register them twice.
			if (Buffs == null)
			{
				Buffs = new BuffContainer();

				Buffs.OnAttributeBuffChange += RefreshAttributeBuff;

				Buffs.OnDamageBonusBuffChange += RefreshDamageBonus;
				Buffs.OnDexAdditionBuffChange += RefreshDexAddition;
				Buffs.OnAgiAdditionBuffChange += RefreshAgiAddition;
				Buffs.OnCrtAdditionBuffChange += RefreshCrtAddition;
				Buffs.OnCrtDefAdditionBuffChange += RefreshCrtDefAddition;
				Buffs.OnDamageAdditionBuffChange += RefreshDamageAddition;
				Buffs.OnReductionAdditionBuffChange += RefreshReductionAddition;
			}
			// Each Init revives the status and turns off infinite hp.
			Alive = true;
			infiniteHp = false;
		}

		/// <summary>
		/// 重置.
		/// </summary>
		public virtual void Reset()
		{
			Alive = true;
		}

		/// <summary>
		/// 设置等级系数.
		/// </summary>
		/// <param name="lcc"> 等级补正系数.</param>
		public virtual void SetLcc(float lcc)
		{
			_lcc = lcc;

			// All four rates divide by _lcc, so they are rebuilt whenever it changes.
			GenerateCombatRate();
		}

		public void SetInfinity()
		{
			infiniteHp = true;
			// Raises OnHpChange so listeners show the infinite marker and a full bar.
			ChangeHp();
		}

		/// <summary>
		/// 获取等级系数.
		/// </summary>
		/// <returns>The lcc.</returns>
		public float GetLcc()
		{
			return _lcc;
		}

		public void SetCriticalDamage(float criticalDamage)
		{
			_criticalDamage = criticalDamage;
		}

		public float GetCriticalDamage()
		{
			return _criticalDamage;
		}

		/// <summary>
		///     生成命中属性.
		/// </summary>
		private void ResetDex()
		{
			// The base part is attribute / lcc / 100, capped at 0.8 before the addition is added,
			// so additions can push past the cap. DexNum 6000 with lcc 100 gives 0.6, and an
			// addition of 0.1 makes it 0.7; DexNum 10000 caps at 0.8.
			_dex = Mathf.Min(MainAttribute.DexNum / _lcc * 0.01f, 0.8f) + DexAddition;
		}

		/// <summary>
		///     生成闪避属性.
		/// </summary>
		private void ResetAgi()
		{
			_agi = Mathf.Min(MainAttribute.AgiNum / _lcc * 0.01f, 0.8f) + AgiAddition;
		}

		/// <summary>
		///     生成暴击属性.
		/// </summary>
		private void ResetCrt()
		{
			// Same formula as ResetDex, but capped at 0.99.
			_crt = Mathf.Min(MainAttribute.CrtNum / _lcc * 0.01f, 0.99f) + CrtAddition;
		}

		/// <summary>
		///     生成免暴属性.
		/// </summary>
		private void ResetCrtDef()
		{
			_crtDef = Mathf.Min(MainAttribute.CrtDefNum / _lcc * 0.01f, 0.99f) + CrtDefAddition;
		}

		/// <summary>
		///     生成战力值.
		/// </summary>
		protected void GenerateCombatRate()
		{
			ResetDex();
			ResetAgi();
			ResetCrt();
			ResetCrtDef();
			// Also zeroes the damage tally; _tempCureHp keeps its value.
			_tempDamage = 0;
		}

		/// <summary>
		///     计算命中/闪避最终的值.
		/// </summary>
		/// <param name="dex">玩家1的命中.</param>
		public bool IsHit(float dex)
		{
			// Hit chance is 1 plus the attacker's hit minus this target's dodge, never below 0.2.
			// Hit 0.3 against dodge 0.6 gives 0.7; dodge 1.5 against hit 0.1 still leaves 0.2.
			float hitRate = Mathf.Max(0.2f, 1 + dex - _agi);
			return Random.Range(0f, 1f) < hitRate;
		}

		/// <summary>
		///     计算暴击/免爆最终的值.
		/// </summary>
		/// <param name="critical">玩家1的暴击.</param>
		public bool IsCrt(float critical)
		{
			// Crit chance is the attacker's crit minus this target's crit resistance, capped at
			// 0.8 with no lower bound. Crit 0.5 against 0.2 gives 0.3, and any result at or below
			// 0 means no crit.
			float crtRate = Mathf.Min(0.8f, critical - _crtDef);
			return Random.Range(0f, 1f) < crtRate;
		}

		/// <summary>
		/// 是否存活.
		/// </summary>
		/// <returns></returns>
		public bool IsAlive()
		{
			return Alive;
		}

		/// <summary>
		///     扣血.
		/// </summary>
		/// <param name="damage">伤害值.</param>
		public bool ApplyDamage(long damage)
		{
			// With infinite hp the hit is dropped entirely: hp, the tally and OnHpChange are all
			// left untouched.
			if (infiniteHp)
			{
				return false;
			}
			long curHp = _hp;
			// Damage equal to or above the remaining hp kills, and only the remaining hp is
			// tallied, so 50 damage on 30 hp adds 30.
			if (damage >= curHp)
			{
				_hp = 0;
				_tempDamage += curHp;
				Alive = false;
			}
			else
			{
				_hp -= damage;
				_tempDamage += damage;
				Alive = true;
			}
			ChangeHp();
			// Returns true only when this hit killed the target.
			return !Alive;
		}

		/// <summary>
		/// 设置血量.
		/// </summary>
		/// <param name="hp"></param>
		public void SetHp(long hp)
		{
			// Sets hp without clamping to MaxHp and without touching the tallies or Alive.
			_hp = hp;
			ChangeHp();
		}

		public virtual void LeechHp(long hp)
		{
			// Non-positive amounts are ignored; positive ones go through CureHp and its MaxHp
			// clamp.
			if (hp > 0)
			{
				CureHp(hp);
			}
		}

		protected void ChangeHp()
		{
			// Sends the values from the virtual GetHpStr and GetHpPercent, so subclass overrides
			// change what listeners see.
			if (OnHpChange != null)
			{
				OnHpChange(GetHpStr(), GetHpPercent());
			}
		}

		/// <summary>
		/// 回血.
		/// </summary>
		public void CureHp(long cureCount)
		{
			long curHp = _hp;
			curHp += cureCount;
			// Healing stops at MaxHp and only the hp actually restored is tallied: at 90 of 100, a
			// cure of 30 sets hp to 100 and tallies 10.
			if (curHp > MainAttribute.MaxHp)
			{
				_tempCureHp += MainAttribute.MaxHp - _hp;
				_hp = MainAttribute.MaxHp;
			}
			else
			{
				_tempCureHp += cureCount;
				_hp = curHp;
			}
			ChangeHp();
		}

		public virtual string GetHpStr()
		{
			return infiniteHp ? "∞" : _hp.ToString();
		}

		public virtual float GetHpPercent()
		{
			// Fraction of MaxHp, or 1 while hp is infinite; 250 of 1000 gives 0.25.
			return infiniteHp ? 1 : (float)_hp / (float)MainAttribute.MaxHp;
		}

		/// <summary>  
		/// 重置伤害加成. 
		/// </summary>
		public void ResetDamageBonus()
		{
			// Zeroes the bonus and all four additions, and the setters rebuild the four rates.
			// Damage addition and reduction keep their values.
			_damageBouns = 0;
			DexAddition = 0;
			AgiAddition = 0;
			CrtAddition = 0;
			CrtDefAddition = 0;
		}


		private void Update()
		{
			// Buffs exists only after Init, so ticking is skipped until then.
			if (Buffs != null)
			{
				Buffs.Update();
			}
		}

		public void AddBuff(BaseBuff baseBuff)
		{
			// Requires Init to have run, since Buffs is created there.
			Buffs.AddBuff(baseBuff);
		}

		public void ClearBuff()
		{
			if (Buffs != null)
			{
				Buffs.ClearBuff();
			}
		}

		private void RefreshDamageBonus()
		{
			_damageBouns = Buffs.DamageBonus;
		}

		private void RefreshDexAddition()
		{
			DexAddition = Buffs.DexAddition;
		}

		private void RefreshAgiAddition()
		{
			AgiAddition = Buffs.AgiAddition;
		}

		private void RefreshCrtAddition()
		{
			CrtAddition = Buffs.CrtAddition;
		}

		private void RefreshCrtDefAddition()
		{
			CrtDefAddition = Buffs.CrtDefAddition;
		}

		private void RefreshDamageAddition()
		{
			// The buff factor scales the base factor, which defaults to 1: base 1.2 with buff 1.5
			// gives 1.8.
			_damageAddition = BaseDamageAddition * Buffs.DamageAddition;
		}

		private void RefreshReductionAddition()
		{
			_damageReduction = BaseReductionAddition * Buffs.ReductionAddition;
		}


		/// <summary>
		/// Subscribed to OnAttributeBuffChange in Init; each subclass supplies the response.
		/// </summary>
		protected abstract void RefreshAttributeBuff();

		/// <summary>
		///     是否有buff.
		/// </summary>
		protected bool HasBuff()
		{
			return Buffs != null && Buffs.HasBuff();
		}

		public void SetTitleBarVisiabe(bool visiable)
		{
			// Relies on _titlePos from the first Init.
			TitleBarHubTransform.localPosition = visiable ? _titlePos : GameConst.ValleyBeyond;
		}

		/// <summary>
		/// 获取攻击范围
		/// </summary>
		/// <returns></returns>
		public virtual float GetAttackRange()
		{
			return AttackRange;
		}

		/// <summary>
		/// 获取ID
		/// </summary>
		/// <returns></returns>
		public int GetId()
		{
			return ComId;
		}

		public abstract void Record();
	}
}
