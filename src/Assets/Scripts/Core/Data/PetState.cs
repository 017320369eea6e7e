namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// State of a pet on the pet list.
    /// </summary>
    public enum PetState
    {
        Open,
        Ready,
        Locked
    }
}
