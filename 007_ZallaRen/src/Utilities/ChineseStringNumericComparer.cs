/*
 * Extends the numeric-aware string comparer so that two Chinese characters compare in zh-CN
 * culture order. Every other character pair keeps the base comparer's rule.
 */
using System;
using System.Globalization;

namespace ZallaRen.Utilities {
    /// <summary>
    /// Mixing Chinese and numerical string comparer. Suported formats:
    /// TC_1, TC_2, TC_10, TC_756, TC_15620
    /// </summary>
    public class ChineseStringNumericComparer : StringNumericComparer {
        static readonly CultureInfo ChineseCulture = CultureInfo.GetCultureInfo("zh-CN");

        protected override int CompareNonDigitsChars(char firstChar, char secondChar) {
            // A Chinese character compared with a non-Chinese one still goes to the base
            // comparison.
            if (IsChinese(firstChar) && IsChinese(secondChar)) {
                return String.Compare(new String(firstChar, 1), new String(secondChar, 1), ChineseCulture, CompareOptions.None);
            }
            return base.CompareNonDigitsChars(firstChar, secondChar);
        }
        public static bool IsChinese(char c) => Common.Utilities.ChineseCharDetector.IsChinese(c);
    }
}
