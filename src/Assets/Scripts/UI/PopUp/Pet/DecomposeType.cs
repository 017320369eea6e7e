namespace Assets.Scripts.UI.PopUp.Pet
{
    /// <summary>
    /// What the decompose form decomposes.
    /// </summary>
    public enum DecomposeType
    {
        Pet,
        Trump
    }
}
