using System;
using Assets.Scripts.UI.Base;

namespace Assets.Scripts.UI.Forms.Main
{
    /// <summary>
    /// The main form; tells listeners when it is shown and hidden.
    /// </summary>
    public class UIMainForm : BaseForm
    {
        public event Action OnEnterMainForm;
        public event Action OnExitMainForm;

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
