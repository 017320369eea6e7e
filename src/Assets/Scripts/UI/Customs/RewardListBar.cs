/*
 * Shows a list of items as pooled icons under this object, all using the serialized _option, and
 * reuses the icons between calls. RecycleItems returns every icon to the pool and can also recycle
 * the items they hold.
 */
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.Customs
{
    public class RewardListBar : CacheTransformMonoBehaviour
    {
        [SerializeField]
        private ItemIconOption _option;

        private List<DisplayRewardItemIcon> _rewardIcons;

        /// <summary>
        /// 可能需要展示的奖励道具
        /// 利用这里来实现对Tip的开启及关闭
        /// </summary>
        public List<DisplayRewardItemIcon> RewardIcons
        {
            get
            {
                return _rewardIcons;
            }
        }

        public void Init(List<BaseItem> items)
        {
            if (_rewardIcons == null)
            {
                _rewardIcons = new List<DisplayRewardItemIcon>(items.Count);
            }

            // Surplus icons are returned from the end: with 5 icons and 3 items, icons 4 and 3 go
            // back and icons 0 to 2 are reused.
            while (items.Count < _rewardIcons.Count)
            {
                var index = _rewardIcons.Count - 1;
                MonoBehaviourSingleton<PoolHandler>.Instance.RecycleItemIcon(_rewardIcons[index]);
                _rewardIcons.RemoveAt(index);
            }

            for (int i = 0; i < items.Count; i++)
            {
                // Missing icons are fetched one at a time, so the list stays index-aligned with
                // items.
                if (i >= _rewardIcons.Count)
                {
                    _rewardIcons.Add(MonoBehaviourSingleton<PoolHandler>.Instance.GetDisplayItemIcon(CacheTransform));
                }
                // A null entry in items shows as a blank icon.
                _rewardIcons[i].Init(items[i], _option);
            }
        }

        /// <summary>
        /// 用于回收不是自身生成的BaseItem时
        /// 比如来自背包
        /// </summary>
        public void RecycleItems(bool recycleBaseItem = true)
        {
            // True also recycles the BaseItem each icon holds; false only returns the icons and
            // leaves the items with whoever owns them.
            if (recycleBaseItem)
            {
                if (_rewardIcons != null)
                {
                    for (int i = 0; i < _rewardIcons.Count; i++)
                    {
                        _rewardIcons[i].Recycle();
                        MonoBehaviourSingleton<PoolHandler>.Instance.RecycleItemIcon(_rewardIcons[i]);
                    }
                    // Clearing keeps the list object, so the next Init starts from zero icons and
                    // fetches new ones.
                    _rewardIcons.Clear();
                }
            }
            else
            {
                if (_rewardIcons != null)
                {
                    for (int i = 0; i < _rewardIcons.Count; i++)
                    {
                        MonoBehaviourSingleton<PoolHandler>.Instance.RecycleItemIcon(_rewardIcons[i]);
                    }
                    _rewardIcons.Clear();
                }
            }
        }
    }
}
