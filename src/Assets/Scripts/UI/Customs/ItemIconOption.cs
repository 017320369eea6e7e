/*
 * Bundles the switches item icons read on Init, with four presets for the name and touch
 * combinations.
 */
using System;

namespace Assets.Scripts.UI.Customs
{
    [Serializable]
    public struct ItemIconOption
    {
        public bool EnableTouch;
        public bool ShowName;
        public bool HideAmount;
        public bool HideEquipAttribute;
        /// <summary>
        /// HideEquipAttribute always starts false and is set only by assigning the field directly;
        /// none of the presets hide the amount.
        /// </summary>
        public ItemIconOption(bool showName, bool enableTouch, bool hideAmount = false)
        {
            EnableTouch = enableTouch;
            ShowName = showName;
            HideEquipAttribute = false;
            HideAmount = hideAmount;
        }

        public static ItemIconOption HideNameDisableTouch = new ItemIconOption(false, false, false);

        public static ItemIconOption HideNameEnableTouch = new ItemIconOption(false, true, false);

        public static ItemIconOption ShowNameEnableTouch = new ItemIconOption(true, true, false);

        public static ItemIconOption ShowNameDisableTouch = new ItemIconOption(true, false, false);
    }

}
