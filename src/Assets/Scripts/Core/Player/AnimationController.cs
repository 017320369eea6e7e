using System;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// Drives a player's animation states.
    /// </summary>
    public class AnimationController
    {
        public void ResetSkill()
        {
            throw new NotImplementedException();
        }
    }
}
