using System;

namespace TORBENIA.Util
{
    /// <summary>
    /// Set of helper functions to deal with formatting strings
    /// </summary>
    public static class FormatHelpers
    {
        public static string BoolToString(bool boolToConvert, string trueFormat = "Yes", string falseFormat = "No")
        {
            return boolToConvert ? trueFormat : falseFormat;
        }

        public static string ToHex(this byte[] bytes)
        {
            // For example { 0xAB, 0x01 } becomes "ab01".
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLower();
        }
    }
}
