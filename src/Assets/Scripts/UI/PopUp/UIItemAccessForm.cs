using Assets.Scripts.Core.Items;
using Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.PopUp
{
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
                Equipment equipment = item as Equipment;
                if (equipment != null && !(param.Length > 1 && (bool)param[1]))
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
}
