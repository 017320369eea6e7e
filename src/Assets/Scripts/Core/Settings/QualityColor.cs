/*
 * Both methods index the hex table by the quality's int value.
 */
using System;
using Assets.Scripts.Core.Items;
using UnityEngine;

namespace Assets.Scripts.Core.Settings
{
    /// <summary>
    /// Colour of each item quality, for rich text and as a Color.
    /// </summary>
    public static class QualityColor
    {
        private static readonly string[] _colors =
        {
            "808080", "ffffff", "00ff00", "0080ff", "c000ff", "ff8000", "ff0000"
        };

        public static string TransToColor(string text, ItemQuality quality)
        {
            return string.Format("<color=#{0}>{1}</color>", _colors[(int)quality], text);
        }

        public static Color GetColor(ItemQuality quality)
        {
            int rgb = Convert.ToInt32(_colors[(int)quality], 16);
            // For "0080ff": >>16 gives 0, >>8&0xff gives 128 and &0xff gives 255, so the colour is
            // (0, 0.502, 1), fully opaque.
            return new Color((rgb >> 16) / 255f, (rgb >> 8 & 0xff) / 255f, (rgb & 0xff) / 255f);
        }
    }
}
