namespace Assets.Scripts.UI.Config
{
    /// <summary>
    /// How showing a form treats the forms already shown.
    /// </summary>
    public enum UIShowFormMode
    {
        Normal,
        HideOther
    }
}
