namespace Assets.Scripts.General
{
    /// <summary>
    /// Fixed settings of the game build.
    /// </summary>
    public static class GameConfig
    {
        /// <summary>
        /// Warrior, Wizard, WitchHunter, Crusader and Assassin.
        /// </summary>
        public const int UnlockedOccuptionCount = 5;
    }
}
