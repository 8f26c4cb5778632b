namespace ZallaRen.Common.Utilities
{
    /// <summary>
    /// Tells Chinese characters (the CJK ideographs) from others.
    /// </summary>
    public static class ChineseCharDetector
    {
        /// <summary>
        /// True for a character of the CJK unified ideographs, their extension A, or the CJK
        /// compatibility ideographs.
        /// </summary>
        public static bool IsChinese(char c) =>
            (c >= '\u4E00' && c <= '\u9FFF') || (c >= '\u3400' && c <= '\u4DBF') || (c >= '\uF900' && c <= '\uFAFF');
    }
}
