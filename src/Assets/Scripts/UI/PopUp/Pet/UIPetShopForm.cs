using Assets.Scripts.UI.Base;
using UnityEngine;

namespace Assets.Scripts.UI.PopUp.Pet
{
    /// <summary>
    /// The pet shop: the pet model (a dynamic object) shows only while the form is uncovered.
    /// </summary>
    public class UIPetShopForm : BaseFormWithDynamicObjects
    {
        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            if (button.name == "Close")
            {
                CloseForm();
            }
        }
    }
}
