using Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.PopUp.Set
{
    /// <summary>
    /// Settings form.
    /// </summary>
    public class UISetForm : BaseForm
    {
        [SerializeField]
        private InputField _cdKeyInput;

        /// <summary>
        /// Puts pasted text into the gift code field.
        /// </summary>
        public void InputCdKey(string text)
        {
            _cdKeyInput.text = text;
        }
    }
}
