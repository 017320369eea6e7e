namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// The kind of battle being played.
    /// </summary>
    public enum GameMode
    {
        LevelNormal
    }
}
