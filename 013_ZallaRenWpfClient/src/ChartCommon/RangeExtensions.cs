/*
 * Small helpers on Range: one converts an int range to double and keeps an empty range empty, the
 * other tests membership with tolerance at the ends.
 */
using ZallaRen.Common.Numerics;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.ChartCommon
{
    public static class RangeExtensions
    {
        public static Range<double> ToDouble(this Range<int> value)
        {
            if (value.HasData)
            {
                return new Range<double>(value.Minimum, value.Maximum);
            }
            else
            {
                return new Range<double>();
            }
        }

        /// <summary>
        /// Interior values pass on strict comparison. Values at either end pass when
        /// NumericalUtilities judges them approximately equal, so a value a rounding error outside
        /// still counts.
        /// </summary>
        public static bool ContainsApproximately(this Range<double> range, double value)
        {
            if (range.Minimum < value && value < range.Maximum)
            {
                return true;
            }
            if (NumericalUtilities.AreValuesApproximatelyEqual(range.Minimum, value))
            {
                return true;
            }
            if (NumericalUtilities.AreValuesApproximatelyEqual(range.Maximum, value))
            {
                return true;
            }
            return false;
        }
    }
}
