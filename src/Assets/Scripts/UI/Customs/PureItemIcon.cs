/*
 * Wraps one pooled DisplayRewardItemIcon under this object's transform and tracks the item it
 * shows, so a caller can swap items, toggle touch or change materials without touching the pool.
 */
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.UI.Customs
{
    public class PureItemIcon : CacheTransformMonoBehaviour
    {
        private BaseItem _item;
        private DisplayRewardItemIcon _itemIcon;

        public void Init(BaseItem item)
        {
            if (_itemIcon == null)
            {
                _itemIcon = MonoBehaviourSingleton<PoolHandler>.Instance.GetDisplayItemIcon(CacheTransform);
            }

            // A previous item goes through TryRecycle before it is replaced.
            if (_item != null)
            {
                TryRecycleItem();
            }

            _item = item;
            // Uses the plain Init, which shows no amount or name and leaves touch off until
            // SetToucheEnable turns it on.
            _itemIcon.Init(item);
        }


        public void SetToucheEnable(bool enable)
        {
            if (_itemIcon != null)
            {
                _itemIcon.SetTouchEnable(enable);
            }
        }

        public void RecycleItemIcon(bool recycleItem = false)
        {
            if (_itemIcon)
            {
                MonoBehaviourSingleton<PoolHandler>.Instance.RecycleItemIcon(_itemIcon);
                _itemIcon = null;
            }
            // The item is kept unless recycleItem is set, so a later Init still recycles it when
            // replacing it.
            if (recycleItem)
            {
                TryRecycleItem();
            }
        }

        private void TryRecycleItem()
        {
            if (_item != null)
            {
                _item.TryRecycle();
                _item = null;
            }
        }

        public void SetIconAndQualityMaterial(Material material)
        {
            if (_itemIcon)
            {
                _itemIcon.SetIconAndQualityMaterial(material);
            }
        }
    }
}
