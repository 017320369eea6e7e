using System;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Combat
{
    /// <summary>
    /// Hp, attack, defence and the four rating numbers of a fighter or a bonus; pooled.
    /// </summary>
    public class CombatAttribute
    {
        public long MaxHp;
        public float Atk;
        public float Def;
        public float DexNum;
        public float AgiNum;
        public float CrtNum;
        public float CrtDefNum;

        public void ResetValue(long hp, float atk, float def, float dexNum, float agiNum, float crtNum, float crtDefNum)
        {
            throw new NotImplementedException();
        }

        public void ResetValue(CombatAttribute other)
        {
            throw new NotImplementedException();
        }

        public void ResetValue(int[] attr)
        {
            throw new NotImplementedException();
        }

        public void CombineAttribute(CombatAttribute other)
        {
            throw new NotImplementedException();
        }

        public void AddEquipAttribute(AttributeType type, int value)
        {
            throw new NotImplementedException();
        }

        public string GetChangeAttributeString()
        {
            throw new NotImplementedException();
        }

        public void Recycle()
        {
            SingletonObject<CombatAttributePool>.Instance.RecycleCombateAttribute(this);
        }

        public string toString()
        {
            return ToString();
        }

        public override string ToString()
        {
            throw new NotImplementedException();
        }

        public static CombatAttribute operator *(CombatAttribute attribute, float rate)
        {
            throw new NotImplementedException();
        }

        public static CombatAttribute operator -(CombatAttribute left, CombatAttribute right)
        {
            throw new NotImplementedException();
        }
    }
}
