namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// The side a fighter is on; Justice is the player's own side.
    /// </summary>
    public enum FightingCamp
    {
        Neutral,
        Justice,
        Evils
    }
}
