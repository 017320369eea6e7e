/*
 * Holds seven combat numbers and combines them: ResetValue overwrites, CombineAttribute and
 * AddEquipAttribute add in place, and the * and - operators build new instances taken from
 * CombatAttributePool. Whoever gets an instance from the pool or an operator hands it back with
 * Recycle when done, as RoleData.AddAttribute does with its temporaries. GetChangeAttributeString
 * and ToString print the values in the order of the Names table.
 */
using System.Text;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Combat
{
    /// <summary>
    /// Hp, attack, defence and the four rating numbers of a fighter or a bonus; pooled.
    /// </summary>
    public class CombatAttribute
    {
        /// <summary>
        /// Labels matched by index to GetValues, so both arrays must keep the same seven entries in
        /// the same order.
        /// </summary>
        private static readonly string[] Names = { "生命", "攻击", "防御", "命中", "闪避", "暴击", "抗暴" };

        /// <summary>
        /// Hp is a long while the other six are floats; the operators and GetValues convert between
        /// them.
        /// </summary>
        public long MaxHp;
        public float Atk;
        public float Def;
        public float DexNum;
        public float AgiNum;
        public float CrtNum;
        public float CrtDefNum;

        public void ResetValue(long hp, float atk, float def, float dexNum, float agiNum, float crtNum, float crtDefNum)
        {
            MaxHp = hp;
            Atk = atk;
            Def = def;
            DexNum = dexNum;
            AgiNum = agiNum;
            CrtNum = crtNum;
            CrtDefNum = crtDefNum;
        }

        public void ResetValue(CombatAttribute other)
        {
            ResetValue(other.MaxHp, other.Atk, other.Def, other.DexNum, other.AgiNum, other.CrtNum, other.CrtDefNum);
        }

        /// <summary>
        /// attr holds pairs of AttributeType and value, as config rows do.
        /// </summary>
        public void ResetValue(int[] attr)
        {
            // Clears first, so the result holds only the pairs in attr; a trailing unpaired entry
            // is ignored, e.g. {1,20,2} gives Atk 20 and nothing more.
            ResetValue(0, 0, 0, 0, 0, 0, 0);
            for (int i = 0; i + 1 < attr.Length; i += 2)
            {
                AddEquipAttribute((AttributeType)attr[i], attr[i + 1]);
            }
        }

        public void CombineAttribute(CombatAttribute other)
        {
            MaxHp += other.MaxHp;
            Atk += other.Atk;
            Def += other.Def;
            DexNum += other.DexNum;
            AgiNum += other.AgiNum;
            CrtNum += other.CrtNum;
            CrtDefNum += other.CrtDefNum;
        }

        /// <summary>
        /// Types outside the seven stats, such as Shield, fall through the switch and change
        /// nothing.
        /// </summary>
        public void AddEquipAttribute(AttributeType type, int value)
        {
            switch (type)
            {
                case AttributeType.Attack:
                    Atk += value;
                    break;
                case AttributeType.Defence:
                    Def += value;
                    break;
                case AttributeType.Hp:
                    MaxHp += value;
                    break;
                case AttributeType.CriticalDefence:
                    CrtDefNum += value;
                    break;
                case AttributeType.Agi:
                    AgiNum += value;
                    break;
                case AttributeType.Dex:
                    DexNum += value;
                    break;
                case AttributeType.Critical:
                    CrtNum += value;
                    break;
            }
        }

        private long[] GetValues()
        {
            // The casts cut floats toward zero, so Atk 19.9 prints as 19 and -0.5 as 0.
            return new[] { MaxHp, (long)Atk, (long)Def, (long)DexNum, (long)AgiNum, (long)CrtNum, (long)CrtDefNum };
        }

        /// <summary>
        /// The non-zero values with their sign, e.g. "攻击+20 防御-5".
        /// </summary>
        public string GetChangeAttributeString()
        {
            long[] values = GetValues();
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                // A value that the cast turned into 0 is skipped, so a change of 0.4 prints
                // nothing.
                if (values[i] != 0)
                {
                    // Negative numbers already carry their minus sign, so only positives get a
                    // "+".
                    text.Append(text.Length > 0 ? " " : string.Empty).Append(Names[i]).Append(values[i] > 0 ? "+" : string.Empty).Append(values[i]);
                }
            }
            return text.ToString();
        }

        public void Recycle()
        {
            // Hands this instance back to the shared pool, so the caller should not keep using it.
            SingletonObject<CombatAttributePool>.Instance.RecycleCombateAttribute(this);
        }

        public string toString()
        {
            return ToString();
        }

        public override string ToString()
        {
            long[] values = GetValues();
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                text.Append(i > 0 ? " " : string.Empty).Append(Names[i]).Append(':').Append(values[i]);
            }
            return text.ToString();
        }

        /// <summary>
        /// A new pooled attribute with every value times rate.
        /// </summary>
        public static CombatAttribute operator *(CombatAttribute attribute, float rate)
        {
            CombatAttribute result = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            // Hp is multiplied as a double before the cast cuts it toward zero; e.g. MaxHp 1000
            // times 1.5 gives 1500. The operands are left as they were and the caller owns the
            // result.
            result.ResetValue((long)(attribute.MaxHp * (double)rate), attribute.Atk * rate, attribute.Def * rate, attribute.DexNum * rate, attribute.AgiNum * rate, attribute.CrtNum * rate, attribute.CrtDefNum * rate);
            return result;
        }

        /// <summary>
        /// A new pooled attribute holding left less right.
        /// </summary>
        public static CombatAttribute operator -(CombatAttribute left, CombatAttribute right)
        {
            CombatAttribute result = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            // Subtracts field by field, so values can go negative, which GetChangeAttributeString
            // then shows with a minus.
            result.ResetValue(left.MaxHp - right.MaxHp, left.Atk - right.Atk, left.Def - right.Def, left.DexNum - right.DexNum, left.AgiNum - right.AgiNum, left.CrtNum - right.CrtNum, left.CrtDefNum - right.CrtDefNum);
            return result;
        }
    }
}
