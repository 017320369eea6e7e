namespace Assets.Scripts.Core.Combat
{
    /// <summary>
    /// The PvP bonus of the special rings, with its shield.
    /// </summary>
    public class PvPAttribute : CombatAttribute
    {
        public long MaxShield;

        /// <summary>
        /// Shield left in this battle; hits take it before hp.
        /// </summary>
        public long Shield;

        public void ResetShield()
        {
            Shield = MaxShield;
        }
    }
}
