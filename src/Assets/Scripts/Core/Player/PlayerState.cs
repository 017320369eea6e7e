namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// What a player is doing; 0 is none of these.
    /// </summary>
    public enum PlayerState
    {
        CastSkill = 1
    }
}
