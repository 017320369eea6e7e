/*
 * Variant of the reward icon that shows an item with a chosen quality frame and opens it as a
 * plain display with equipment attributes hidden.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.UI.Customs
{
    public class OverrideQualityItemIcon : DisplayRewardItemIcon, IPointerClickHandler
    {
        public void Init(BaseItem item, ItemIconOption option, ItemQuality quality, int iconId = 0)
        {
            _item = item;
            AmounText.text = item.GetAmountText();
            if (NameText)
            {
                NameText.text = item.ItemName;
            }
            if (Quality)
            {
                Quality.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetQualitySprite(quality);
            }
            // Only a positive iconId changes the image; unlike the base Init, this leaves colors,
            // the occupation badge and touch as they were.
            if (iconId > 0)
            {
                Icon.SetImage(iconId);
            }
        }
        /// <summary>
        /// Because this class lists IPointerClickHandler again, this method answers pointer clicks
        /// in place of the base one.
        /// </summary>
        public new void OnPointerClick(PointerEventData eventData)
        {
            if (_item != null)
            {
                MonoBehaviourSingleton<SoundManager>.Instance.PlaySound(SoundList.Click);
                _item.ShowOnForm(ShowType.Display, true);
            }
        }
    }
}
