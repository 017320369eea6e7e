namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// A role's class; None (0) is no class.
    /// </summary>
    public enum Occupation
    {
        None = 0,
        Warrior = 1,
        Wizard = 2,
        WitchHunter = 3,
        Crusader = 4,
        Assassin = 5
    }
}
