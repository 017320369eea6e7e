namespace Assets.Scripts.Core.Items
{
    /// <summary>
    /// A source of dropped items, such as a dungeon.
    /// </summary>
    public interface IDropDevice
    {
    }
}
