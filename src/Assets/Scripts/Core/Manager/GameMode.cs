namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// The kind of battle being played.
    /// </summary>
    public enum GameMode
    {
        LevelNormal,
        /// <summary>
        /// One player against another.
        /// </summary>
        Arena,
        /// <summary>
        /// Five against five in a guild battle.
        /// </summary>
        GuildBattle
    }
}
