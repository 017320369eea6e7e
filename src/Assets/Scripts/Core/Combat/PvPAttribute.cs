using System;

namespace Assets.Scripts.Core.Combat
{
    /// <summary>
    /// The PvP bonus of the special rings, with its shield.
    /// </summary>
    public class PvPAttribute : CombatAttribute
    {
        public void ResetShield()
        {
            throw new NotImplementedException();
        }
    }
}
