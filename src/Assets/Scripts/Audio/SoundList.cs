namespace Assets.Scripts.Audio
{
    /// <summary>
    /// The interface sounds.
    /// </summary>
    public enum SoundList
    {
        Click,
        OpenForm
    }
}
