namespace Assets.Scripts.Core.Items
{
    /// <summary>
    /// How an item opens its form when clicked.
    /// </summary>
    public enum ShowType
    {
        Display
    }
}
