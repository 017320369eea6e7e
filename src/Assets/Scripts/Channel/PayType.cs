namespace Assets.Scripts.Channel
{
    /// <summary>
    /// What a payment buys; sent to the server as its number.
    /// </summary>
    public enum PayType
    {
    }
}
