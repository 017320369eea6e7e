/*
 * Owns one serialized PureItemIcon. Subclasses fill it with SetItem. Hiding the form recycles it
 * with false, while RecycleItem recycles it with true.
 */
using UnityEngine;

using Assets.Scripts.Core.Items;
using Assets.Scripts.UI.Customs;

namespace Assets.Scripts.UI.Base
{
	public class BaseFormWithPureItemIcon : BaseForm {

        [SerializeField, Space(10)]
        private PureItemIcon _itemIcon;

        protected void SetItem(BaseItem item)
        {
            _itemIcon.Init(item);
        }

        protected void RecycleItem()
        {
            _itemIcon.RecycleItemIcon(true);
        }

        public override void OnFormHide()
        {
            base.OnFormHide();

            _itemIcon.RecycleItemIcon(false);
        }
	}
}
