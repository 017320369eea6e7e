using Assets.Scripts.Core.Items;

namespace Assets.Scripts.Core.Settings
{
    /// <summary>
    /// Rich-text colour of each item quality.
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
    }
}
