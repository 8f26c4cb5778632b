/*
 * Extension methods that measure a window of observations against a base value. Each public method
 * passes one formula per observation to Calculate. Calculate applies it to the positions
 * startIndex through startIndex+count-1 and returns a collection that starts at startIndex again.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Performance
{
    /// <summary>
    /// The performance of the observations from <c>startIndex</c> for <c>count</c> against a base
    /// value: the change in value, the change in percent, or the change in logarithm times 100.
    /// </summary>
    public static class PerformanceCalculations
    {
        /// <summary>
        /// Shared constants, so the per-observation formulas do not build these values again on
        /// every call.
        /// </summary>
        private static readonly ObservationValue One = new ObservationValue(1d);
        private static readonly ObservationValue OneHundred = new ObservationValue(100d);

        public static ObservationValueCollection CalculateValuePerformance(this ObservationValueCollection observations, ObservationValue baseValue, int startIndex, int count) =>
            Calculate(observations, startIndex, count, x => x - baseValue);

        /// <summary>
        /// For example, value 110 against base 100 gives (110/100 - 1) * 100 = 10.
        /// </summary>
        public static ObservationValueCollection CalculatePercentagePerformance(this ObservationValueCollection observations, ObservationValue baseValue, int startIndex, int count) =>
            Calculate(observations, startIndex, count, x => (x / baseValue - One) * OneHundred);

        /// <summary>
        /// For example, with the natural log, value 110 against base 100 gives (ln 110 - ln 100) *
        /// 100 ≈ 9.53, slightly below the 10 percent change.
        /// </summary>
        public static ObservationValueCollection CalculateLogarithmicPerformance(this ObservationValueCollection observations, ObservationValue baseValue, int startIndex, int count) =>
            Calculate(observations, startIndex, count, x => (ObservationValue.Log(x) - ObservationValue.Log(baseValue)) * OneHundred);

        private static ObservationValueCollection Calculate(ObservationValueCollection observations, int startIndex, int count, System.Func<ObservationValue, ObservationValue> performance)
        {
            // A count of zero gives an empty collection. Otherwise observations must hold every
            // index from startIndex to startIndex+count-1.
            var result = new ObservationValue[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = performance(observations[startIndex + i]);
            }

            // The result keeps startIndex as its start, so its positions line up with those of the
            // input.
            return new ObservationValueCollection(result, startIndex);
        }
    }
}
