namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// An animation state that a player's model plays.
    /// </summary>
    public enum DarkAnimationState
    {
        Idle,
        Attack,
        Skill,
        Death
    }
}
