namespace Assets.Scripts.Core.Items
{
    /// <summary>
    /// Item quality, lowest first; configs give it as an int.
    /// </summary>
    public enum ItemQuality
    {
        Gray,
        White,
        Green,
        Blue,
        Epic,
        Legendary,
        Artifact
    }
}
