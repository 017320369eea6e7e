using System;
using Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.PopUp
{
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
            ((Action)_param[button.name == "Confirm" ? 1 : 2])();
            CloseForm();
        }
    }
}
