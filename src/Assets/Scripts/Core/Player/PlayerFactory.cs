using System;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// Makes the player object of an occupation.
    /// </summary>
    public static class PlayerFactory
    {
        public static BasePlayer CreatePlayer(Occupation occupation)
        {
            throw new NotImplementedException();
        }
    }
}
