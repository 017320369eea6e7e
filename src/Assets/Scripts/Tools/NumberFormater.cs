namespace Assets.Scripts.Tools
{
    /// <summary>
    /// Short display text of large numbers: plain below 100000, then 万 and 亿 cut to one decimal.
    /// </summary>
    public static class NumberFormater
    {
        public static string FormatNumber(long value)
        {
            return value < 0 ? "-" + FormatNumber((ulong)-value) : FormatNumber((ulong)value);
        }

        public static string FormatNumber(ulong value)
        {
            if (value < 100000)
            {
                return value.ToString();
            }
            return value < 100000000 ? Shorten(value, 1000, "万") : Shorten(value, 10000000, "亿");
        }

        private static string Shorten(ulong value, ulong tenth, string unit)
        {
            ulong tenths = value / tenth;
            return tenths / 10 + (tenths % 10 == 0 ? string.Empty : "." + tenths % 10) + unit;
        }
    }
}
