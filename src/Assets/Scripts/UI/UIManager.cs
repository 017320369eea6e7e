using System;
using Assets.Scripts.General;
using Assets.Scripts.UI.Base;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Opens forms by id and keeps the full-screen and popup stacks.
    /// </summary>
    public class UIManager : MonoBehaviourSingleton<UIManager>
    {
        public void ShowForm(UIFormId formId, params object[] param)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns false when the manager does not hold the form.
        /// </summary>
        public bool HideForm(UIFormId formId)
        {
            throw new NotImplementedException();
        }

        public void ClearPopUpForm()
        {
            throw new NotImplementedException();
        }

        public BaseForm GetForm(UIFormId formId)
        {
            throw new NotImplementedException();
        }

        public BaseForm GetTopPopUpForm()
        {
            throw new NotImplementedException();
        }
    }
}
