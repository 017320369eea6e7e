using Assets.Scripts.UI.Base;
using UnityEngine;

namespace Assets.Scripts.UI.Customs.RoleBar
{
    /// <summary>
    /// Form that holds the role selector; its buttons' clicks go to the selector.
    /// </summary>
    public class UIRoleSelectBar : BaseForm
    {
        public RoleSelectBar SelectBar;

        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            SelectBar.OnRoleClick(button);
        }
    }
}
