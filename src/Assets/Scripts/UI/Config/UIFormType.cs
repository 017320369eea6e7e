namespace Assets.Scripts.UI.Config
{
    /// <summary>
    /// Which stack of UIManager a form goes to.
    /// </summary>
    public enum UIFormType
    {
        Normal,
        PopUp
    }
}
