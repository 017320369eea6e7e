/*
 * Shows one BaseItem as a pooled icon made of an image, a quality frame that also takes touches,
 * amount and name texts, an occupation badge and a red dot. Every Init overload stores the item
 * and funnels into Reset, which rewrites all visuals and click settings, so a reused icon keeps no
 * stale text; a null item blanks the icon instead. OnPointerClick later opens the item's form with
 * the show type and attribute flag saved by Reset. Recycle releases the item, not this icon.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Core.Settings;
using Assets.Scripts.General;
using Assets.Scripts.UI.Asynchronous;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Customs
{
    public class DisplayRewardItemIcon : CacheTransformMonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        protected AsynchronousImage Icon;
        [SerializeField]
        protected Image OccuptionImage;
        [SerializeField]
        protected Image Quality;
        [SerializeField]
        protected Text AmounText;
        [SerializeField]
        protected Text NameText;

        [SerializeField]
        protected GameObject RedDotGameObject;

        /// <summary>
        /// Held for clicks, the red dot and recycling; null means the icon is blank and clicks are
        /// ignored.
        /// </summary>
        protected BaseItem _item;
        protected ShowType _showType;
        private bool _hideEquipAttribute;
        public void Init(BaseItem item, ItemIconOption option, ShowType showType = ShowType.Display)
        {
            _item = item;

            // A null item only clears texts and colors; the earlier ShowType and attribute flag
            // stay, but clicks need an item, so they go unread.
            if (_item == null)
            {
                HideIcon();
                Quality.raycastTarget = option.EnableTouch;
            }
            else
            {
                Reset(_item.ItemIconId,
                    option.HideAmount ? string.Empty : item.GetAmountText(),
                    option.ShowName ? item.GetItemName() : string.Empty,
                    item.GetQualitySprite(),
                    option.EnableTouch, showType, option.HideEquipAttribute);
            }


        }

        /// <summary>
        /// 用于商城icon显示
        /// </summary>
        /// <param name="item"></param>
        /// <param name="option"></param>
        /// <param name="showType"></param>
        public void InitInShop(BaseItem item, ItemIconOption option, ShowType showType = ShowType.Display)
        {
            Init(item, option, showType);
            // Only equipment keeps its amount text in the shop; for other items Init writes it and
            // it is then blanked.
            if (!(item is Equipment))
            {
                AmounText.text = string.Empty;
            }
        }

        public void Init(BaseItem item, ItemIconOption option, ItemQuality overrideQuality, int iconId = 0, ShowType showType = ShowType.Display)
        {
            _item = item;
            // Gray acts as no override, so the item's own quality picks the frame; an iconId of
            // zero or below likewise keeps the item's own icon.
            if (overrideQuality == ItemQuality.Gray)
            {
                overrideQuality = item.Quality;
            }
            Reset(iconId > 0 ? iconId : _item.ItemIconId,
                option.HideAmount ? string.Empty : item.GetAmountText(),
                option.ShowName ? item.GetItemName() : string.Empty,
                MonoBehaviourSingleton<SpriteManager>.Instance.GetQualitySprite(overrideQuality),
                option.EnableTouch, showType, option.HideEquipAttribute);
        }

        public void Init(BaseItem item)
        {
            _item = item;
            // Plain display: no amount, no name, touch off and ShowType.Display.
            Reset(_item.ItemIconId, string.Empty, string.Empty, item.GetQualitySprite(), false);
        }

        public void Init(BaseItem item, bool showNameColor)
        {
            Init(item, ItemIconOption.ShowNameDisableTouch);
            if (showNameColor)
            {
                // Replaces the plain name from the preset with ItemName wrapped in its quality
                // color.
                NameText.text = QualityColor.TransToColor(item.ItemName, item.Quality);
            }
        }

        private void Reset(int iconId, string amount, string nameStr, Sprite quality, bool enableTouch, ShowType showType = ShowType.Display, bool hideAttribute = false)
        {
            Icon.SetImage(iconId);
            // Restores the icon and frame colors that HideIcon may have cleared for an earlier
            // null item; the occupation badge is set below.
            ShowIcon();

            _showType = showType;
            AmounText.text = amount;
            NameText.text = nameStr;
            Quality.sprite = quality;
            // Touch is switched through the quality frame's raycast target, the same flag
            // SetTouchEnable changes.
            Quality.raycastTarget = enableTouch;
            _hideEquipAttribute = hideAttribute;

            Occupation occuption = _item.GetOccupation();
            // With no occupation the badge is made transparent rather than disabled, so its old
            // sprite may remain.
            if (occuption == Occupation.None)
            {
                OccuptionImage.color = Color.clear;
            }
            else
            {
                OccuptionImage.color = Color.white;
                OccuptionImage.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetOccuptionSprite(occuption);
            }
        }

        /// <summary>
        /// Hide Image
        /// </summary>
        private void HideIcon()
        {
            AmounText.text = NameText.text = string.Empty;
            OccuptionImage.color = Icon.color = Quality.color = Color.clear;
        }

        /// <summary>
        /// Shwo Image
        /// </summary>
        private void ShowIcon()
        {
            Icon.color = Quality.color = Color.white;
        }


        public void OnPointerClick(PointerEventData eventData)
        {
            if (_item != null)
            {
                MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(SoundList.Click);
                _item.ShowOnForm(_showType, _hideEquipAttribute);
            }
        }

        public string GetItemName()
        {
            // Requires an item; on a blank icon _item is null.
            return _item.ItemName;
        }

        public void SetIconAndQualityMaterial(Material material)
        {
            Icon.material = material;
            Quality.material = material;
        }

        public void SetTouchEnable(bool enable)
        {
            Quality.raycastTarget = enable;
        }

        /// <summary>
        /// Hands the held item back through its own Recycle and forgets it; returning this icon to
        /// the pool is a separate PoolHandler call, as RewardListBar makes.
        /// </summary>
        public void Recycle()
        {
            if (_item != null)
            {
                _item.Recycle();
                _item = null;
            }
        }


        /// <summary>
        /// With an item the dot follows IsRedDotActive; without one it is switched off only if it
        /// is currently on.
        /// </summary>
        public void RefreshRedDot()
        {
            if (_item != null)
            {
                RedDotGameObject.SetActive(_item.IsRedDotActive());
            }
            else
            {
                if (RedDotGameObject.activeSelf)
                {
                    RedDotGameObject.SetActive(false);
                }
            }
        }

        public void HideRedDot()
        {
            RedDotGameObject.SetActive(false);
        }
    }
}
