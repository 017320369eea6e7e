using System;

namespace Assets.Scripts.Tools
{
    /// <summary>
    /// Short display text of large numbers.
    /// </summary>
    public static class NumberFormater
    {
        public static string FormatNumber(long value)
        {
            throw new NotImplementedException();
        }

        public static string FormatNumber(ulong value)
        {
            throw new NotImplementedException();
        }
    }
}
