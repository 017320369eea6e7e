using Assets.Scripts.UI.Base;

namespace Assets.Scripts.UI.Customs.RoleBar
{
    /// <summary>
    /// Form that holds the role selector.
    /// </summary>
    public class UIRoleSelectBar : BaseForm
    {
        public RoleSelectBar SelectBar;
    }
}
