/*
 * Describes one damage event and its log. BaseDamage carries the attacker's stats, skill
 * multiplier, percentage damage, stun time and leech settings, and Reset refills these so one
 * object can be reused. Subclasses decide how attack and defence are read and where Recycle
 * returns the object. DamageLog collects one record per hit as single-letter LogKey keys mapped to
 * strings, stamped with ids and the DamageManager timeline, and serialises itself to JSON through
 * LitJson.
 */
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using Assets.Scripts.Core.Manager;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using LitJson;


namespace Assets.Scripts.Core.Damage
{
    /// <summary>
    /// The constructor sets only Index, so every other field keeps its default until Reset fills
    /// it. A reused object keeps the previous hit's values until the next Reset.
    /// </summary>
    public abstract class BaseDamage
    {
        #region 基础信息
        public int Index;                   //标记伤害记录
        public int LevelGap;                //怪物等级差距
        public string SkillName;            //伤害来源技能名
        /// <summary>
        /// Defaults to 1 here and in Reset, the neutral value for a multiplier.
        /// </summary>
        public float DamageRate = 1;        //伤害倍率
        public float HpRate;                //对怪物固定百分比伤害
        public float DizzyTime;             //眩晕时间
        #endregion
        
        #region UI信息
        public bool IsMultiplyDamage;   //是否使用二倍伤害数值表现
        #endregion

        #region 属性信息
        public BaseStatus MainStatus;       //主力属性类型
        public CombatAttribute ComAtt;      //攻击数值（包括BUFF加成）
        public bool IsLeech;                //是否吸血攻击
        public float LeechRate;             //击中吸血回复量
        #endregion

        #region 测试信息
        public DamageLog Log;               //战斗日志
        #endregion

        protected BaseDamage(int i)
        {
            SetIndex(i);
        }

        public void SetIndex(int i)
        {
            Index = i;
        }

        /// <summary>
        /// Refills every field for a new hit. The optional arguments default to no skill name, a
        /// multiplier of 1, no percentage damage, no stun, single-value display and no leech.
        /// </summary>
        public void Reset(BaseStatus mainStatus, CombatAttribute combatAttribute, int levelGap, string skillName = null, float damageRate = 1f, float hpRate = 0f, float dizzyTime = 0f, bool isMultiplyDamage = false, float leechRate = 0f)
        {
            MainStatus = mainStatus;
            ComAtt = combatAttribute;
            LevelGap = levelGap;
            SkillName = skillName;
            DamageRate = damageRate;
            HpRate = hpRate;
            DizzyTime = dizzyTime;
            IsMultiplyDamage = isMultiplyDamage;

            // Only a positive rate turns leech on. With zero or a negative rate IsLeech is cleared
            // but LeechRate keeps whatever the previous hit stored, so readers must check IsLeech
            // before using LeechRate.
            if (leechRate > 0)
            {
                IsLeech = true;
                LeechRate = leechRate;
            }
            else
            {
                IsLeech = false;
            }
        }

        /// <summary>
        /// PlayerDamage overrides this to add its PvP bonus, so callers go through this method
        /// rather than reading ComAtt.Atk directly.
        /// </summary>
        public virtual int GetAttack()
        {
            return (int)ComAtt.Atk;
        }

        /// <summary>
        /// Same pattern for defence; PlayerDamage adds PvPAttribute.Def in its override.
        /// </summary>
        public virtual int GetDefance()
        {
            return (int)ComAtt.Def;
        }

        /// <summary>
        /// The subclasses shown here pass the object to DamageManager.Instance.RecycleDamage.
        /// </summary>
        public abstract void Recycle();
    }

    /// <summary>
    /// Each DamageLog setter writes under exactly one of these single-letter keys, and PvpHold is
    /// the key SetHold uses.
    /// </summary>
    public class LogKey
    {
        public static string IsHit = "h";                 //是否命中
        public static string Dizzy = "d";                 //眩晕值
        public static string Invincible = "i";            //被多段击中的情况
        public static string Attak = "a";                 //攻击值
        public static string BaseDamage = "b";            //基础伤害
        public static string CorrectDamage = "c";         //伤害修整
        public static string SkillRate = "s";             //技能倍率
        public static string BuffAdd = "f";               //BUFF加成
        public static string DamageAddition = "e";        //伤害加成
        public static string DamageReduction = "r";       //伤害减免
        public static string HpRate = "g";                //百分比伤害
        public static string IsCritical = "j";            //暴击
        public static string PvpAddition = "k";             //PVP减伤率
        public static string PvpOffse = "o";                //PVP减伤抵消
        public static string PvpHold = "m";
        public static string PvpFireDamage = "n";           //PVP实际伤害
        public static string PvpShieldDamage = "q";         //PVP护盾伤害
        public static string PvpShield = "p";               //PVP盾值
        public static string LeechHp = "l";                 // 吸血量
        public static string FinalDamage = "z";             // 最终伤害量
    }

    public class DamageLog
    {
        public string S;                                 
        public string A;                                 
        public string T;                                 
        public string I;                                  
        public Dictionary<string, string> L;

        public DamageLog()
        {
            L = new Dictionary<string, string>();
        }

        private void SetS(int id)
        {
            S = id.ToString();
        }

        private void SetA(int id)
        {
            A = id.ToString();
        }

        /// <summary>
        /// Must run before the setters for each new hit. It clears L, and without that the setters
        /// of a second hit would throw on keys already present. T is rounded to two decimals, so a
        /// timeline of 12.3456 is stored as 12.35 with the culture's decimal separator.
        /// </summary>
        public void Reset(int selfId, int enemyId, int index)
        {
            SetS(selfId);
            SetA(enemyId);
            SetIndex(index);

            L.Clear();

            T = DamageManager.Instance.GetTimeLine().ToString("0.00");
        }

        private void SetIndex(int index)
        {
            I = index.ToString();
        }

        private void AddLog(string key, string value)
        {
            L.Add(key, value);
        }

        /// <summary>
        /// Every setter uses Dictionary.Add, so each key can be written only once per Reset, and a
        /// repeated key throws ArgumentException. Booleans are stored as "1" or "0".
        /// </summary>
        public void SetHit(bool isHit)
        {
            L.Add(LogKey.IsHit, isHit ? "1" : "0");
        }

        public void SetDizzy(float dizzyTime)
        {
            // Formatted with the current culture, unlike the float setters below, which use
            // InvariantCulture.
            L.Add(LogKey.Dizzy, dizzyTime.ToString("0.00"));
        }

        public void SetInvincible(bool isInvincible)
        {
            L.Add(LogKey.Invincible, isInvincible ? "1" : "0");
        }

        public void SetAttak( long attack)
        {
            L.Add(LogKey.Attak, attack.ToString());
        }

        public void SetBaseDamage( long damage)
        {
            L.Add(LogKey.BaseDamage, damage.ToString());
        }

        public void SetCorrectDamage( long damage)
        {
            L.Add(LogKey.CorrectDamage, damage.ToString());
        }

        /// <summary>
        /// InvariantCulture keeps the decimal point as "." on any device culture, so 1.5 is written
        /// as "1.5".
        /// </summary>
        public void SetSkillRate(float damageRate)
        {
            L.Add(LogKey.SkillRate, damageRate.ToString(CultureInfo.InvariantCulture));
        }

        public void SetBuffAdd(float buffAdd)
        {
            L.Add(LogKey.BuffAdd, buffAdd.ToString(CultureInfo.InvariantCulture));
        }

        public void SetAggAdd(float damageAddition)
        {
            L.Add(LogKey.DamageAddition, damageAddition.ToString(CultureInfo.InvariantCulture));
        }

        public void SetAggRed(float damageReduction)
        {
            L.Add(LogKey.DamageReduction, damageReduction.ToString(CultureInfo.InvariantCulture));
        }

        public void SetHpRate(float hpRate)
        {
            L.Add(LogKey.HpRate, hpRate.ToString(CultureInfo.InvariantCulture));
        }

        public void SetCrt(bool isCritical)
        {
            L.Add(LogKey.IsCritical, isCritical ? "1" : "0");
        }

        public void SetPvpAdd(float pvpAddition)
        {
            L.Add(LogKey.PvpAddition, pvpAddition.ToString(CultureInfo.InvariantCulture));
        }

        public void SetOffset(float offset)
        {
            L.Add(LogKey.PvpOffse, offset.ToString(CultureInfo.InvariantCulture));
        }

        public void SetHold(float hold)
        {
            L.Add(LogKey.PvpHold, hold.ToString(CultureInfo.InvariantCulture));
        }

        public void SetFireDamage( long fireDamage)
        {
            L.Add(LogKey.PvpFireDamage, fireDamage.ToString());
        }

        public void SetShieldDamage( long shieldDamage)
        {
            L.Add(LogKey.PvpShieldDamage, shieldDamage.ToString());
        }

        public void SetAddShield( long shield)
        {
            L.Add(LogKey.PvpShield, shield.ToString());
        }

        public void SetLeechHp(long hp)
        {
            L.Add(LogKey.LeechHp, hp.ToString());
        }

        public void SetLastDamage(long dam)
        {
            L.Add(LogKey.FinalDamage, dam.ToString());
        }

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
