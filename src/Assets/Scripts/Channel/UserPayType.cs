namespace Assets.Scripts.Channel
{
    /// <summary>
    /// How a user pays; None is an ordinary user.
    /// </summary>
    public enum UserPayType
    {
        None,
        WightList
    }
}
