/*
 * The attribute recycled last comes out first. The stack starts empty and grows only by recycling,
 * so early callers get new objects.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Combat;

namespace Assets.Scripts.Core.Pools
{
    /// <summary>
    /// Reuses CombatAttribute objects; a recycled one comes back zeroed.
    /// </summary>
    public class CombatAttributePool
    {
        private readonly Stack<CombatAttribute> _attributes = new Stack<CombatAttribute>();

        public CombatAttribute GetCombatAttribute()
        {
            return _attributes.Count > 0 ? _attributes.Pop() : new CombatAttribute();
        }

        /// <summary>
        /// ResetValue(attr) overwrites the pooled values, so nothing is left from the attribute's
        /// earlier use.
        /// </summary>
        public CombatAttribute GetCombatAttribute(int[] attr)
        {
            CombatAttribute attribute = GetCombatAttribute();
            attribute.ResetValue(attr);
            return attribute;
        }

        public void RecycleCombateAttribute(CombatAttribute attribute)
        {
            attribute.ResetValue(0, 0, 0, 0, 0, 0, 0);
            _attributes.Push(attribute);
        }
    }
}
