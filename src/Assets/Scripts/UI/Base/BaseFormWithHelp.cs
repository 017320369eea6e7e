/*
 * Makes sure the optional help object is closed each time the form is shown or hidden, so an open
 * help panel never carries over to the next opening.
 */
using UnityEngine;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.Base
{
	public class BaseFormWithHelp : BaseForm {

        /// <summary>
        /// 说明按钮
        /// </summary>
        public GameObject HelpGameObject;

        public override void OnFormShow(params System.Object[] param)
        {
            base.OnFormShow(param);

            DisActiveHelp();
        }

        public override void OnFormHide()
        {
            base.OnFormHide();

            DisActiveHelp();
        }

        private void DisActiveHelp()
        {
            // A form with no help object skips this, and SetActive is only called when the object
            // is active.
            if (HelpGameObject!= null && HelpGameObject.activeSelf)
            {
                HelpGameObject.SetActive(false);
            }
        }
	}
}
