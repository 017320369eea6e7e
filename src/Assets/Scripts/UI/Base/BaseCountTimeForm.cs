namespace Assets.Scripts.UI.Base
{
    /// <summary>
    /// Base of the forms that count time down.
    /// </summary>
    public abstract class BaseCountTimeForm : BaseForm
    {
    }
}
