using System;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.RedDotTip;
using UnityEngine;

namespace Assets.Scripts.UI.Forms.Main
{
    /// <summary>
    /// The main form; tells listeners when it is shown and hidden. Its "Flex" button folds the menu
    /// bar in and out, and the red dot on it shows the folded buttons' dots as one.
    /// </summary>
    public class UIMainForm : BaseForm
    {
        public event Action OnEnterMainForm;
        public event Action OnExitMainForm;

        [SerializeField]
        private GameObject _flexRedDot;

        public override void Init()
        {
            base.Init();
            ButtonFlexControl.Instance.TotalRedDot += _flexRedDot.SetActive;
        }

        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            if (button.name == "Flex")
            {
                ButtonFlexControl.Instance.FlexOut = !ButtonFlexControl.Instance.FlexOut;
            }
        }

        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);
            if (OnEnterMainForm != null)
            {
                OnEnterMainForm();
            }
        }

        public override void OnFormHide()
        {
            base.OnFormHide();
            if (OnExitMainForm != null)
            {
                OnExitMainForm();
            }
        }
    }
}
