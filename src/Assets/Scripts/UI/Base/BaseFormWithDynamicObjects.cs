/*
 * Keeps a set of inspector-assigned objects active only while the form is shown and not covered.
 * Show and discover switch them on, and cover and hide switch them off, each after the base hook
 * has run.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Base
{
	public class BaseFormWithDynamicObjects : BaseForm
	{
        public GameObject[] DynamicGameObjects;

        public override void OnFormShow(params System.Object[] param)
        {
            base.OnFormShow(param);
            ActiveDynamicObjects(true);
        }

        public override void OnFormHide()
        {
            base.OnFormHide();
            ActiveDynamicObjects(false);
        }
        public override void OnFormCover()
        {
            base.OnFormCover();
            ActiveDynamicObjects(false);
        }
        public override void OnFormDiscover()
        {
            base.OnFormDiscover();
            ActiveDynamicObjects(true);
        }

        protected void ActiveDynamicObjects(bool active)
        {
            // Each element is used without a null check, so every entry has to be assigned. An
            // empty array does nothing.
            for (int i = 0; i < DynamicGameObjects.Length; i++)
            {
                DynamicGameObjects[i].SetActive(active);
            }
        }
	}

}
