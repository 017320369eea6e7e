using Assets.Scripts.Core.Items;
using Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Example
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

    /// <summary>
    /// Where to get an item: the item given (param 0) with its icon, name and amount, and an
    /// equipment's main attribute unless param 1 hides it. Closing gives the icon back.
    /// </summary>
    public class UIItemAccessForm : BaseFormWithPureItemIcon
    {
        public Text ItemText;

        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);
            BaseItem item = param.Length > 0 ? (BaseItem)param[0] : null;
            ItemText.text = item == null ? string.Empty : item.ItemName + " ×" + item.GetAmountText();
            if (item != null)
            {
                SetItem(item);
                if (item is Equipment equipment && !(param.Length > 1 && (bool)param[1]))
                {
                    ItemText.text += " " + equipment.GetMainAttribute();
                }
            }
        }

        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            if (button.name == "Close")
            {
                OnFormHide();
                CloseForm();
            }
        }
    }

    /// <summary>
    /// The beta pay confirmation, with a help panel that "Help" opens.
    /// </summary>
    public class UIBetaPlayerConfirm : BaseFormWithHelp
    {
        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            if (button.name == "Close")
            {
                CloseForm();
            }
            else if (button.name == "Help")
            {
                HelpGameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The whitelisted pay confirmation: shows the tip; "Confirm" runs the first action given,
    /// "Cancel" or "Close" the second, then it closes.
    /// </summary>
    public class PayForWhiteAcocunt : BaseForm
    {
        public Text Tip;

        private object[] _param;

        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);
            _param = param;
            Tip.text = (string)param[0];
        }

        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            ((System.Action)_param[button.name == "Confirm" ? 1 : 2])();
            CloseForm();
        }
    }
}
