namespace Assets.Scripts.Core.Combat
{
    /// <summary>
    /// One attribute of a CombatAttribute; the values are those of AttachAbilityType's stat entries.
    /// </summary>
    public enum AttributeType
    {
        Attack = 1,
        Defence = 2,
        Hp = 3,
        CriticalDefence = 4,
        Agi = 5,
        Dex = 6,
        Critical = 7,
        /// <summary>
        /// A special ring's PvP shield (PvPAttribute.MaxShield), no stat of a CombatAttribute.
        /// </summary>
        Shield = 10
    }
}
