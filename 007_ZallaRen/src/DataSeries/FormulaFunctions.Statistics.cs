/*
 * Provides the formula language's numeric functions: elementwise maths, whole-series and
 * moving-window statistics, two-series regression measures, distribution functions and filters.
 * Functions taking start and count produce results for observations start to start + count - 1.
 * Series forms of elementwise functions hand their scalar twin to Map, reductions go to Aggregate
 * or Rolling, and private helpers at the end do the arithmetic on double lists. Running results
 * (Accumulate, Expanding, EMean, Drawdown) keep state in a closure passed to Create, some first
 * replaying values from the position RangeOf returns. Filters go through Filter, which passes one
 * unbroken run of valid values to a routine returning an equal-length array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Numerical;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// The mathematical, statistical, financial and filter functions. A whole-series form uses the
    /// values that are not null; a window form gives null where the window holds a null.
    /// </summary>
    public static partial class FormulaFunctions
    {
        #region Mathematical functions

        public static ObservationValue Pi() => Number(Math.PI);

        public static ObservationValue E() => Number(Math.E);

        public static ObservationValue Abs(ObservationValue value) => ObservationValue.Abs(value);

        /// <summary>
        /// Every series overload in this region hands its scalar twin to Map, so a change to a
        /// scalar form carries over to its series form.
        /// </summary>
        public static ObservationValueCollection Abs(IObservationValueVector value, int start, int count) => Map(value, start, count, Abs);

        public static ObservationValue Ceiling(ObservationValue value) => ObservationValue.Ceiling(value);

        public static ObservationValueCollection Ceiling(IObservationValueVector value, int start, int count) => Map(value, start, count, Ceiling);

        public static ObservationValue Floor(ObservationValue value) => ObservationValue.Floor(value);

        public static ObservationValueCollection Floor(IObservationValueVector value, int start, int count) => Map(value, start, count, Floor);

        public static ObservationValue Exp(ObservationValue value) => ObservationValue.Exp(value);

        public static ObservationValueCollection Exp(IObservationValueVector value, int start, int count) => Map(value, start, count, Exp);

        /// <summary>
        /// Ln goes to ObservationValue.Log and Log to ObservationValue.Log10, so in formulas
        /// Log(100) is 2 while Ln(100) is about 4.605.
        /// </summary>
        public static ObservationValue Ln(ObservationValue value) => ObservationValue.Log(value);

        public static ObservationValueCollection Ln(IObservationValueVector value, int start, int count) => Map(value, start, count, Ln);

        public static ObservationValue Log(ObservationValue value) => ObservationValue.Log10(value);

        public static ObservationValueCollection Log(IObservationValueVector value, int start, int count) => Map(value, start, count, Log);

        public static ObservationValue Sqrt(ObservationValue value) => ObservationValue.Sqrt(value);

        public static ObservationValueCollection Sqrt(IObservationValueVector value, int start, int count) => Map(value, start, count, Sqrt);

        /// <summary>
        /// Math.Sign gives the int -1, 0 or 1, which the lambda widens to double: Sign(-3.2) is -1.
        /// </summary>
        public static ObservationValue Sign(ObservationValue value) => Apply(value, v => Math.Sign(v));

        public static ObservationValueCollection Sign(IObservationValueVector value, int start, int count) => Map(value, start, count, Sign);

        public static ObservationValue Sin(ObservationValue value) => ObservationValue.Sin(value);

        public static ObservationValueCollection Sin(IObservationValueVector value, int start, int count) => Map(value, start, count, Sin);

        public static ObservationValue Cos(ObservationValue value) => ObservationValue.Cos(value);

        public static ObservationValueCollection Cos(IObservationValueVector value, int start, int count) => Map(value, start, count, Cos);

        public static ObservationValue Tan(ObservationValue value) => ObservationValue.Tan(value);

        public static ObservationValueCollection Tan(IObservationValueVector value, int start, int count) => Map(value, start, count, Tan);

        /// <summary>
        /// The cotangent is the reciprocal of Math.Tan in double arithmetic, so Cot(0) divides 1 by
        /// 0 and yields positive infinity rather than throwing.
        /// </summary>
        public static ObservationValue Cot(ObservationValue value) => Apply(value, v => 1 / Math.Tan(v));

        public static ObservationValueCollection Cot(IObservationValueVector value, int start, int count) => Map(value, start, count, Cot);

        public static ObservationValue Asin(ObservationValue value) => ObservationValue.Asin(value);

        public static ObservationValueCollection Asin(IObservationValueVector value, int start, int count) => Map(value, start, count, Asin);

        public static ObservationValue Acos(ObservationValue value) => ObservationValue.Acos(value);

        public static ObservationValueCollection Acos(IObservationValueVector value, int start, int count) => Map(value, start, count, Acos);

        public static ObservationValue Atan(ObservationValue value) => ObservationValue.Atan(value);

        public static ObservationValueCollection Atan(IObservationValueVector value, int start, int count) => Map(value, start, count, Atan);

        /// <summary>
        /// The arguments keep Math.Atan2's order, first y then x: Atan2(1, 0) is π/2 and Atan2(0,
        /// -1) is π.
        /// </summary>
        public static ObservationValue Atan2(ObservationValue value1, ObservationValue value2) => Apply(value1, value2, Math.Atan2);

        public static ObservationValueCollection Atan2(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Atan2);

        public static ObservationValue Max(ObservationValue value1, ObservationValue value2) => ObservationValue.Max(value1, value2);

        public static ObservationValueCollection Max(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Max);

        public static ObservationValue Min(ObservationValue value1, ObservationValue value2) => ObservationValue.Min(value1, value2);

        public static ObservationValueCollection Min(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Min);

        public static ObservationValue Mod(ObservationValue value1, ObservationValue value2) => ObservationValue.Mod(value1, value2);

        public static ObservationValueCollection Mod(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Mod);

        public static ObservationValue Pow(ObservationValue value1, ObservationValue value2) => ObservationValue.Pow(value1, value2);

        public static ObservationValueCollection Pow(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Pow);

        /// <summary>
        /// Decimals are truncated to int and clamped to 0..15, the range Math.Round accepts for
        /// doubles, and midpoints round away from zero: Round(2.5, 0) is 3, Round(-2.5, 0) is -3,
        /// Round(1.2345, 2.9) uses 2 decimals and gives 1.23, and 20 decimals become 15.
        /// </summary>
        public static ObservationValue Round(ObservationValue value, ObservationValue decimals) =>
            Apply(value, decimals, (v, d) => Math.Round(v, Math.Clamp((int)d, 0, 15), MidpointRounding.AwayFromZero));

        public static ObservationValueCollection Round(IObservationValueVector value, IObservationValueVector decimals, int start, int count) => Map(value, decimals, start, count, Round);

        /// <summary>
        /// A missing value becomes 0 but keeps that missing value's Properties; any other value is
        /// returned unchanged, so Null0 never alters a valid observation.
        /// </summary>
        public static ObservationValue Null0(ObservationValue value) => value.IsMissing ? new ObservationValue(0, value.Properties) : value;

        public static ObservationValueCollection Null0(IObservationValueVector value, int start, int count) => Map(value, start, count, Null0);

        /// <summary>
        /// Works as Null0 does, with 1 as the replacement, the neutral start for products.
        /// </summary>
        public static ObservationValue Null1(ObservationValue value) => value.IsMissing ? new ObservationValue(1, value.Properties) : value;

        public static ObservationValueCollection Null1(IObservationValueVector value, int start, int count) => Map(value, start, count, Null1);

        /// <summary>
        /// Running totals over the range: values 1, null, 2 give 1, null, 3 for the sum and 1,
        /// null, 2 for the product, because a missing value neither ends nor resets the total.
        /// Values before start are not included.
        /// </summary>
        public static ObservationValueCollection AggregateSum(IObservationValueVector series, int start, int count) => Accumulate(series, start, count, 0, (a, b) => a + b);

        public static ObservationValueCollection AggregateProduct(IObservationValueVector series, int start, int count) => Accumulate(series, start, count, 1, (a, b) => a * b);

        /// <summary>
        /// Builds the running result for AggregateSum and AggregateProduct: seed is the value
        /// before any step, and step folds in one valid value.
        /// </summary>
        private static ObservationValueCollection Accumulate(IObservationValueVector series, int start, int count, double seed, Func<double, double, double> step)
        {
            // The total lives in the closure handed to Create, so the output is cumulative only if
            // the lambda runs once per observation in ascending order.
            var total = seed;
            return Create(start, count, i =>
            {
                if (series[i].IsMissing)
                {
                    // A missing observation is returned as it is and leaves the total untouched.
                    return series[i];
                }

                total = step(total, series[i].Value);
                // Each result carries the properties of the observation it was reached at.
                return new ObservationValue(total, series[i].Properties);
            });
        }

        #endregion

        #region Whole series and windows

        /// <summary>
        /// Sum, like Mean, High and Low, comes in three forms: the whole range through Aggregate, a
        /// fixed window length through Rolling, and a length read per observation from a vector.
        /// </summary>
        public static ObservationValue Sum(IObservationValueVector series, int start, int count) => Aggregate(series, start, count, v => v.Sum());

        public static ObservationValueCollection Sum(IObservationValueVector series, ObservationValue length, int start, int count) => Rolling(series, length, start, count, v => v.Sum());

        /// <summary>
        /// The lambda reads length[i], so each observation may use its own window length.
        /// </summary>
        public static ObservationValueCollection Sum(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector length, int start, int count) =>
            Rolling(series, i => length[i], start, count, v => v.Sum());

        /// <summary>
        /// The product starts from 1.0, so a single value is returned as is; 2, 3, 4 give 24.
        /// </summary>
        public static ObservationValue Product(IObservationValueVector series, int start, int count) => Aggregate(series, start, count, v => v.Aggregate(1.0, (a, b) => a * b));

        public static ObservationValueCollection Product(IObservationValueVector series, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, v => v.Aggregate(1.0, (a, b) => a * b));

        public static ObservationValue Mean(IObservationValueVector series, int start, int count) => Aggregate(series, start, count, v => v.Average());

        public static ObservationValueCollection Mean(IObservationValueVector series, ObservationValue length, int start, int count) => Rolling(series, length, start, count, v => v.Average());

        public static ObservationValueCollection Mean(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector length, int start, int count) =>
            Rolling(series, i => length[i], start, count, v => v.Average());

        public static ObservationValue Median(IObservationValueVector series, int start, int count) => Aggregate(series, start, count, MedianOf);

        public static ObservationValueCollection Median(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, MedianOf);

        public static ObservationValueCollection Median(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector length, int start, int count) =>
            Rolling(series, i => length[i], start, count, MedianOf);

        /// <summary>
        /// StdDev is the square root of the sample variance with divisor n - 1, so a single valid
        /// value gives NaN.
        /// </summary>
        public static ObservationValue StdDev(IObservationValueVector series, int start, int count) => Aggregate(series, start, count, v => Math.Sqrt(VarianceOf(v)));

        public static ObservationValueCollection StdDev(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, v => Math.Sqrt(VarianceOf(v)));

        public static ObservationValueCollection StdDev(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector length, int start, int count) =>
            Rolling(series, i => length[i], start, count, v => Math.Sqrt(VarianceOf(v)));

        public static ObservationValue Variance(IObservationValueVector series, int start, int count) => Aggregate(series, start, count, VarianceOf);

        public static ObservationValueCollection Variance(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, VarianceOf);

        public static ObservationValue Kurtosis(IFunctionEvaluationContext context, IObservationValueVector series, int start, int count) => Aggregate(series, start, count, KurtosisOf);

        public static ObservationValueCollection Kurtosis(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, KurtosisOf);

        public static ObservationValue Skewness(IFunctionEvaluationContext context, IObservationValueVector series, int start, int count) => Aggregate(series, start, count, SkewnessOf);

        public static ObservationValueCollection Skewness(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, SkewnessOf);

        /// <summary>
        /// For each value x, the median of its absolute distances to all values (itself included)
        /// is taken, then the median of those medians, scaled by 1.1926. For 1, 2, 4 the inner
        /// medians are 1, 1 and 2, their median is 1, and the result is 1.1926. Time grows with the
        /// square of the number of values.
        /// </summary>
        public static ObservationValue Sn(IObservationValueVector series, int start, int count) =>
            Aggregate(series, start, count, v => 1.1926 * MedianOf(v.Select(x => MedianOf(v.Select(y => Math.Abs(x - y)).ToList())).ToList()));

        public static ObservationValue Qn(IObservationValueVector series, int start, int count) =>
            Aggregate(series, start, count, v =>
            {
                // Collects every absolute pairwise difference with i < j, n(n - 1)/2 of them, so
                // memory grows with the square of the count.
                var differences = new List<double>();
                for (var i = 0; i < v.Count; i++)
                {
                    for (var j = i + 1; j < v.Count; j++)
                    {
                        differences.Add(Math.Abs(v[i] - v[j]));
                    }
                }

                // A single valid value has no pairs, so the result is NaN.
                if (differences.Count == 0)
                {
                    return double.NaN;
                }

                differences.Sort();
                // h = n/2 + 1 in integer division and k = h(h - 1)/2 pick the k-th smallest
                // difference, counting from 1. For 1, 2, 4, 7 the sorted differences are 1, 2, 3,
                // 3, 5, 6; h is 3, k is 3, and the third difference 3 times 2.2219 gives 6.6657.
                var h = v.Count / 2 + 1;
                var k = h * (h - 1) / 2;
                // Math.Min keeps the 1-based position within the list before it becomes a 0-based
                // index.
                return 2.2219 * differences[Math.Min(k, differences.Count) - 1];
            });

        /// <summary>
        /// The median absolute deviation from the median, with no scale factor: for 1, 2, 4 the
        /// median is 2, the deviations are 1, 0, 2 and the result is 1.
        /// </summary>
        public static ObservationValue MedAbsDev(IObservationValueVector series, int start, int count) =>
            Aggregate(series, start, count, v =>
            {
                var median = MedianOf(v);
                return MedianOf(v.Select(x => Math.Abs(x - median)).ToList());
            });

        /// <summary>
        /// Weights the interpolated quartiles 1:2:1 around the median: for 1, 2, 3, 4, 5 the
        /// quartiles are 2, 3, 4 and the result is (2 + 6 + 4)/4 = 3.
        /// </summary>
        public static ObservationValue Trimean(IObservationValueVector series, int start, int count) =>
            Aggregate(series, start, count, v => (PercentileOf(v, 25) + 2 * PercentileOf(v, 50) + PercentileOf(v, 75)) / 4);

        public static ObservationValue High(IObservationValueVector series, int start, int count) => Aggregate(series, start, count, v => v.Max());

        public static ObservationValueCollection High(IObservationValueVector series, ObservationValue length, int start, int count) => Rolling(series, length, start, count, v => v.Max());

        public static ObservationValueCollection High(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector length, int start, int count) =>
            Rolling(series, i => length[i], start, count, v => v.Max());

        public static ObservationValue Low(IObservationValueVector series, int start, int count) => Aggregate(series, start, count, v => v.Min());

        public static ObservationValueCollection Low(IObservationValueVector series, ObservationValue length, int start, int count) => Rolling(series, length, start, count, v => v.Min());

        public static ObservationValueCollection Low(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector length, int start, int count) =>
            Rolling(series, i => length[i], start, count, v => v.Min());

        /// <summary>
        /// HighObs and LowObs return the position of the extreme, not its value, passing sign 1 or
        /// -1 to ExtremeObservation.
        /// </summary>
        public static ObservationValue HighObs(IObservationValueVector series, int start, int count) => ExtremeObservation(series, start, count, 1);

        public static ObservationValueCollection HighObs(IObservationValueVector series, ObservationValue length, int start, int count) =>
            Create(start, count, i => ExtremeInWindow(series, i, length, 1));

        public static ObservationValueCollection HighObs(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector length, int start, int count) =>
            Create(start, count, i => ExtremeInWindow(series, i, length[i], 1));

        public static ObservationValue LowObs(IObservationValueVector series, int start, int count) => ExtremeObservation(series, start, count, -1);

        public static ObservationValueCollection LowObs(IObservationValueVector series, ObservationValue length, int start, int count) =>
            Create(start, count, i => ExtremeInWindow(series, i, length, -1));

        public static ObservationValueCollection LowObs(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector length, int start, int count) =>
            Create(start, count, i => ExtremeInWindow(series, i, length[i], -1));

        /// <summary>
        /// The observation number of the last highest (sign 1) or lowest (sign -1) value.
        /// </summary>
        private static ObservationValue ExtremeObservation(IObservationValueVector series, int start, int count, int sign)
        {
            // found holds the best index so far and stays null until the first valid value, which
            // then wins unconditionally.
            int? found = null;
            for (var i = start; i < start + count; i++)
            {
                // Multiplying by sign turns the same >= test into a search for the lowest value
                // when sign is -1. Because the test is >=, a later equal value replaces an earlier
                // one: for 3, 5, 5 from index 0, HighObs gives 2.
                if (!series[i].IsMissing && (found == null || sign * series[i].Value >= sign * series[found.Value].Value))
                {
                    found = i;
                }
            }

            // The index is a position in the whole series, not an offset from start. An empty
            // range, or one holding only missing values, gives Missing.
            return found is { } index ? Number(index) : ObservationValue.Missing;
        }

        /// <summary>
        /// Searches the window ending at end, starting window.Length - 1 positions before it, so
        /// the result is again a series position: with end 10 and a window of 3 values the search
        /// covers 8 to 10.
        /// </summary>
        private static ObservationValue ExtremeInWindow(IObservationValueVector series, int end, ObservationValue length, int sign) =>
            Window(series, end, length) is { } window ? ExtremeObservation(series, end - window.Length + 1, window.Length, sign) : ObservationValue.Missing;

        public static ObservationValue CountValid(IObservationValueVector series, int start, int count) => Number(ValidValues(series, start, count).Count);

        /// <summary>
        /// A missing length or one below 1 gives Missing. Otherwise the length is truncated, so 2.7
        /// counts the valid values among observations i - 1 and i.
        /// </summary>
        public static ObservationValueCollection CountValid(IObservationValueVector series, ObservationValue length, int start, int count) =>
            Create(start, count, i => length.IsMissing || length.Value < 1 ? ObservationValue.Missing : Number(ValidValues(series, i - (int)length.Value + 1, (int)length.Value).Count));

        /// <summary>
        /// A missing percentile returns that missing value itself, without evaluating the series.
        /// </summary>
        public static ObservationValue Percentile(IObservationValueVector series, ObservationValue percentile, int start, int count) =>
            percentile.IsMissing ? percentile : Aggregate(series, start, count, v => PercentileOf(v, percentile.Value));

        public static ObservationValueCollection Percentile(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue percentile, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, v => PercentileOf(v, percentile.Value));

        /// <summary>
        /// Each observation gets the percentile of all valid values from the replayed history up to
        /// and including it, through Expanding.
        /// </summary>
        public static ObservationValueCollection ExpandingPercentile(IObservationValueVector series, ObservationValue percentile, int start, int count) =>
            Expanding(series, start, count, (values, _) => PercentileOf(values, percentile.Value));

        public static ObservationValue LowerTailMean(IObservationValueVector series, ObservationValue percentage, int start, int count) =>
            Aggregate(series, start, count, v => TailMean(v, percentage.Value, -1));

        public static ObservationValueCollection LowerTailMean(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue percentage, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, v => TailMean(v, percentage.Value, -1));

        public static ObservationValue UpperTailMean(IObservationValueVector series, ObservationValue percentage, int start, int count) =>
            Aggregate(series, start, count, v => TailMean(v, percentage.Value, 1));

        public static ObservationValueCollection UpperTailMean(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue percentage, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, v => TailMean(v, percentage.Value, 1));

        /// <summary>
        /// TrimMean's percentage is the total trimmed, taken half from each end, while the tail
        /// means use the whole percentage on one side.
        /// </summary>
        public static ObservationValue TrimMean(IObservationValueVector series, ObservationValue percentage, int start, int count) =>
            Aggregate(series, start, count, v => TailMean(v, percentage.Value, 0));

        public static ObservationValueCollection TrimMean(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue percentage, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, v => TailMean(v, percentage.Value, 0));

        /// <summary>
        /// A missing value to rank is returned unchanged; otherwise it is ranked against the valid
        /// values of the whole range.
        /// </summary>
        public static ObservationValue PercentRank(IObservationValueVector series, ObservationValue value, int start, int count) =>
            value.IsMissing ? value : Aggregate(series, start, count, v => PercentRankOf(v, value.Value));

        public static ObservationValueCollection PercentRank(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector value, int start, int count)
        {
            // The valid values are gathered once over the whole range, so each value[i] is ranked
            // against the same set rather than a window. An empty set gives Missing for every
            // observation.
            var values = ValidValues(series, start, count);
            return Create(start, count, i => value[i].IsMissing || values.Count == 0 ? ObservationValue.Missing : Number(PercentRankOf(values, value[i].Value)));
        }

        /// <summary>
        /// Ranks value[i] against the window ending at i. When Window returns no window, or
        /// value[i] is missing, the result is Missing.
        /// </summary>
        public static ObservationValueCollection PercentRank(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector value, ObservationValue length, int start, int count) =>
            Create(start, count, i => Window(series, i, length) is { } window && !value[i].IsMissing ? Number(PercentRankOf(window, value[i].Value)) : ObservationValue.Missing);

        public static ObservationValueCollection ExpandingPercentRank(IObservationValueVector series, ObservationValue value, int start, int count) =>
            Expanding(series, start, count, (values, _) => value.IsMissing ? double.NaN : PercentRankOf(values, value.Value));

        /// <summary>
        /// Reads the value to rank per observation. A missing value[i] becomes NaN inside the
        /// function rather than being skipped.
        /// </summary>
        public static ObservationValueCollection ExpandingPercentRank(IObservationValueVector series, IObservationValueVector value, int start, int count) =>
            Expanding(series, start, count, (values, i) => value[i].IsMissing ? double.NaN : PercentRankOf(values, value[i].Value));

        /// <summary>
        /// A function of the values that are not null from the first observation up to each observation.
        /// </summary>
        private static ObservationValueCollection Expanding(IObservationValueVector series, int start, int count, Func<List<double>, int, double> function)
        {
            // Valid values from the position RangeOf gives up to start - 1 are replayed first, so
            // an expanding statistic at start already includes that earlier history.
            var (first, _) = RangeOf(series, start, count);
            var values = ValidValues(series, first, start - first);
            // values grows inside the closure: each valid observation is appended before function
            // runs, so the function sees every valid value up to and including i. This relies on
            // one call per index in ascending order.
            return Create(start, count, i =>
            {
                if (series[i].IsMissing)
                {
                    // A missing observation gives Missing and is not appended, so it does not
                    // affect later results.
                    return ObservationValue.Missing;
                }

                values.Add(series[i].Value);
                return Number(function(values, i));
            });
        }

        #endregion

        #region Two series

        public static ObservationValue Correlation(IFunctionEvaluationContext context, IObservationValueVector series1, IObservationValueVector series2, int start, int count)
        {
            // Pairs yields two arrays of equal length. Fewer than two pairs give Missing because
            // the sample covariance divides by n - 1.
            var (x, y) = Pairs(series1, series2, start, count);
            return x.Length < 2 ? ObservationValue.Missing : Number(CorrelationOf(x, y));
        }

        public static ObservationValueCollection Correlation(IFunctionEvaluationContext context, IObservationValueVector series1, IObservationValueVector series2, ObservationValue length, int start, int count) =>
            Create(start, count, i => WindowPairs(series1, series2, i, length) is { } pairs ? Number(CorrelationOf(pairs.X, pairs.Y)) : ObservationValue.Missing);

        public static ObservationValue RankCorrelation(IFunctionEvaluationContext context, IObservationValueVector series1, IObservationValueVector series2, int start, int count)
        {
            var (x, y) = Pairs(series1, series2, start, count);
            // The rank correlation is the Pearson correlation of average ranks, so ties share a
            // rank; 1, 2, 10 against 3, 4, 5 give exactly 1.
            return x.Length < 2 ? ObservationValue.Missing : Number(CorrelationOf(Ranks(x), Ranks(y)));
        }

        /// <summary>
        /// The lag of the second series, from startLag to endLag, at which the two series correlate most strongly.
        /// </summary>
        public static ObservationValue CorrelationBestLag(IFunctionEvaluationContext context, IObservationValueVector series1, IObservationValueVector series2, ObservationValue startLag, ObservationValue endLag, int start, int count)
        {
            // Missing or reversed bounds give Missing, and so does a span of 1000 lags or more,
            // which caps how many correlations are computed.
            if (startLag.IsMissing || endLag.IsMissing || endLag.Value < startLag.Value || endLag.Value - startLag.Value >= 1000)
            {
                return ObservationValue.Missing;
            }

            int? best = null;
            var bestCorrelation = 0.0;
            // The bounds are truncated to int, so lags 1.9 to 3.2 try 1, 2 and 3.
            for (var lag = (int)startLag.Value; lag <= (int)endLag.Value; lag++)
            {
                // Checked once per lag, since each lag recomputes a full correlation.
                context.ThrowIfCancellationRequested();
                // The second series is shifted by Lag for the candidate lag and paired with the
                // first over the same range.
                var (x, y) = Pairs(series1, Lag(series2, Number(lag), start, count), start, count);
                // The absolute correlation is compared, so -0.9 beats 0.8. Fewer than two pairs,
                // or a constant series (zero variance, 0/0), give NaN, and those lags are skipped.
                var correlation = x.Length < 2 ? double.NaN : Math.Abs(CorrelationOf(x, y));
                // The strict > keeps the first lag reached on a tie, so the smallest of equally
                // good lags wins.
                if (!double.IsNaN(correlation) && (best == null || correlation > bestCorrelation))
                {
                    best = lag;
                    bestCorrelation = correlation;
                }
            }

            return best is { } value ? Number(value) : ObservationValue.Missing;
        }

        /// <summary>
        /// The slope of the regression of the second series on the first.
        /// </summary>
        public static ObservationValue Beta(IObservationValueVector series1, IObservationValueVector series2, int start, int count)
        {
            var (x, y) = Pairs(series1, series2, start, count);
            // Slope = covariance / variance of the first series: pairs (1, 2), (2, 4), (3, 6) have
            // covariance 2 and variance 1, so Beta is 2.
            return x.Length < 2 ? ObservationValue.Missing : Number(CovarianceOf(x, y) / VarianceOf(x));
        }

        public static ObservationValueCollection Beta(IFunctionEvaluationContext context, IObservationValueVector series1, IObservationValueVector series2, ObservationValue length, int start, int count) =>
            Create(start, count, i => WindowPairs(series1, series2, i, length) is { } pairs ? Number(CovarianceOf(pairs.X, pairs.Y) / VarianceOf(pairs.X)) : ObservationValue.Missing);

        public static ObservationValue CoVariance(IObservationValueVector series1, IObservationValueVector series2, int start, int count)
        {
            var (x, y) = Pairs(series1, series2, start, count);
            return x.Length < 2 ? ObservationValue.Missing : Number(CovarianceOf(x, y));
        }

        public static ObservationValueCollection CoVariance(IFunctionEvaluationContext context, IObservationValueVector series1, IObservationValueVector series2, ObservationValue length, int start, int count) =>
            Create(start, count, i => WindowPairs(series1, series2, i, length) is { } pairs ? Number(CovarianceOf(pairs.X, pairs.Y)) : ObservationValue.Missing);

        /// <summary>
        /// The intercept of the regression of the first series on the second.
        /// </summary>
        public static ObservationValue Intercept(IObservationValueVector series1, IObservationValueVector series2, int start, int count)
        {
            // The tuple order is swapped: y takes series1 and x takes series2, so InterceptOf fits
            // series1 on series2. For series1 3, 5, 7 against series2 1, 2, 3, the slope is 2 and
            // the intercept is 5 - 2·2 = 1.
            var (y, x) = Pairs(series1, series2, start, count);
            return x.Length < 2 ? ObservationValue.Missing : Number(InterceptOf(x, y));
        }

        /// <summary>
        /// pairs.Y goes first as x, which keeps the orientation of the whole-series form.
        /// </summary>
        public static ObservationValueCollection Intercept(IFunctionEvaluationContext context, IObservationValueVector series1, IObservationValueVector series2, ObservationValue length, int start, int count) =>
            Create(start, count, i => WindowPairs(series1, series2, i, length) is { } pairs ? Number(InterceptOf(pairs.Y, pairs.X)) : ObservationValue.Missing);

        /// <summary>
        /// The slope and intercept of the least squares line through the values against their
        /// positions (0 for the first); for a whole series the positions count from its start.
        /// </summary>
        public static ObservationValue LinSlope(IObservationValueVector series, int start, int count) => Trend(series, start, count, (x, y) => CovarianceOf(x, y) / VarianceOf(x));

        /// <summary>
        /// Positions 0 to length - 1 are rebuilt for each window. For 2, 4, 6 the covariance with
        /// 0, 1, 2 is 2 and the position variance is 1, so the slope is 2, and LinIntercept gives 4
        /// - 2·1 = 2.
        /// </summary>
        public static ObservationValueCollection LinSlope(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, v => CovarianceOf(Positions(v.Length), v) / VarianceOf(Positions(v.Length)));

        public static ObservationValue LinIntercept(IObservationValueVector series, int start, int count) => Trend(series, start, count, InterceptOf);

        public static ObservationValueCollection LinIntercept(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue length, int start, int count) =>
            Rolling(series, length, start, count, v => InterceptOf(Positions(v.Length), v));

        /// <summary>
        /// Fits values against their offsets from start. It pairs a counter from 0 with the values
        /// copied into a collection indexed from 0, so both line up index by index.
        /// </summary>
        private static ObservationValue Trend(IObservationValueVector series, int start, int count, Func<double[], double[], double> function)
        {
            var (positions, values) = Pairs(Counter(0, count), new ObservationValueCollection(Enumerable.Range(start, count).Select(i => series[i]).ToArray(), 0), 0, count);
            // Fewer than two valid pairs give Missing, since a line needs two points.
            return positions.Length < 2 ? ObservationValue.Missing : Number(function(positions, values));
        }

        #endregion

        #region Distributions

        /// <summary>
        /// The standard normal density: NormDist(0) is 1/√(2π) ≈ 0.3989 and NormDist(1) ≈ 0.2420.
        /// </summary>
        public static ObservationValue NormDist(ObservationValue value) => Apply(value, x => Math.Exp(-x * x / 2) / Math.Sqrt(2 * Math.PI));

        public static ObservationValueCollection NormDist(IFunctionEvaluationContext context, IObservationValueVector value, int start, int count) => Map(value, start, count, NormDist);

        public static ObservationValue NormDistCdf(ObservationValue value) => Apply(value, Distributions.NormDistribution);

        public static ObservationValueCollection NormDistCdf(IFunctionEvaluationContext context, IObservationValueVector value, int start, int count) => Map(value, start, count, NormDistCdf);

        /// <summary>
        /// The non-negative value at which the standard normal density is the given probability.
        /// </summary>
        public static ObservationValue NormDistInv(ObservationValue probability) => Apply(probability, p => Math.Sqrt(-2 * Math.Log(p * Math.Sqrt(2 * Math.PI))));

        /// <summary>
        /// The scalar form solves the density for x: p ≈ 0.24197 gives √(-2·ln(p·√(2π))) =
        /// √(-2·(-0.5)) = 1. A p above the peak 0.3989 makes the logarithm positive and the square
        /// root NaN. The root returned is the non-negative one.
        /// </summary>
        public static ObservationValueCollection NormDistInv(IFunctionEvaluationContext context, IObservationValueVector probability, int start, int count) => Map(probability, start, count, NormDistInv);

        public static ObservationValue NormDistCdfInv(ObservationValue probability) => Apply(probability, Distributions.NormDistributionInverse);

        public static ObservationValueCollection NormDistCdfInv(IFunctionEvaluationContext context, IObservationValueVector probability, int start, int count) => Map(probability, start, count, NormDistCdfInv);

        /// <summary>
        /// The probability of the F distribution above the value.
        /// </summary>
        public static ObservationValue FDist(ObservationValue value, ObservationValue degreesOfFreedom1, ObservationValue degreesOfFreedom2) =>
            degreesOfFreedom1.IsMissing || degreesOfFreedom2.IsMissing ? ObservationValue.Missing : Apply(value, x => Distributions.FDistributionRight(degreesOfFreedom1.Value, degreesOfFreedom2.Value, x));

        /// <summary>
        /// Each observation calls the scalar form with its own value and degrees of freedom, so a
        /// missing degree of freedom at one observation affects only that observation.
        /// </summary>
        public static ObservationValueCollection FDist(IFunctionEvaluationContext context, IObservationValueVector value, IObservationValueVector degreesOfFreedom1, IObservationValueVector degreesOfFreedom2, int start, int count) =>
            Create(start, count, i => FDist(value[i], degreesOfFreedom1[i], degreesOfFreedom2[i]));

        /// <summary>
        /// Missing degrees of freedom give Missing before the inverse is tried.
        /// </summary>
        public static ObservationValue FDistInv(ObservationValue probability, ObservationValue degreesOfFreedom1, ObservationValue degreesOfFreedom2) =>
            degreesOfFreedom1.IsMissing || degreesOfFreedom2.IsMissing ? ObservationValue.Missing : Apply(probability, p => Distributions.FDistributionInverse(degreesOfFreedom1.Value, degreesOfFreedom2.Value, p));

        public static ObservationValueCollection FDistInv(IFunctionEvaluationContext context, IObservationValueVector probability, IObservationValueVector degreesOfFreedom1, IObservationValueVector degreesOfFreedom2, int start, int count) =>
            Create(start, count, i => FDistInv(probability[i], degreesOfFreedom1[i], degreesOfFreedom2[i]));

        /// <summary>
        /// The probability of the chi-squared distribution above the value.
        /// </summary>
        public static ObservationValue ChiDist(ObservationValue value, ObservationValue degreesOfFreedom) =>
            Apply(value, degreesOfFreedom, (x, k) => x <= 0 ? 1 : Distributions.UpperIncompleteGammaRegularized(k / 2, x / 2));

        /// <summary>
        /// The scalar form returns Q(k/2, x/2), the regularized upper incomplete gamma, with 1 for
        /// x ≤ 0: for k = 2 and x = 2 it is e^-1 ≈ 0.3679.
        /// </summary>
        public static ObservationValueCollection ChiDist(IFunctionEvaluationContext context, IObservationValueVector value, IObservationValueVector degreesOfFreedom, int start, int count) =>
            Map(value, degreesOfFreedom, start, count, ChiDist);

        /// <summary>
        /// Inverts ChiDist by bisection on x, relying on the upper tail falling as x grows.
        /// </summary>
        public static ObservationValue ChiDistInv(ObservationValue probability, ObservationValue degreesOfFreedom) =>
            Apply(probability, degreesOfFreedom, (p, k) =>
            {
                // Probabilities outside (0, 1], or non-positive degrees of freedom, give NaN. The
                // exception is p = 0, whose quantile is positive infinity.
                if (p <= 0 || p > 1 || k <= 0)
                {
                    return p == 0 ? double.PositiveInfinity : double.NaN;
                }

                // Starting from high = max(1, k), the upper bound doubles until the tail at high
                // is no longer above p. The 1e300 cap stops the doubling before overflow.
                double low = 0, high = Math.Max(1, k);
                while (Distributions.UpperIncompleteGammaRegularized(k / 2, high / 2) > p && high < 1e300)
                {
                    low = high;
                    high *= 2;
                }

                // Runs at most 200 halvings and stops early once the bracket is narrower than
                // 1e-12 relative to high. Throughout, low keeps a tail above p and high a tail at
                // or below it.
                for (var i = 0; i < 200 && high - low > 1e-12 * Math.Max(1, high); i++)
                {
                    var middle = (low + high) / 2;
                    if (Distributions.UpperIncompleteGammaRegularized(k / 2, middle / 2) > p)
                    {
                        low = middle;
                    }
                    else
                    {
                        high = middle;
                    }
                }

                // For k = 2 and p = e^-1 the bracket starts at [0, 2], whose upper tail equals p,
                // and the midpoint converges to 2.
                return (low + high) / 2;
            });

        public static ObservationValueCollection ChiDistInv(IFunctionEvaluationContext context, IObservationValueVector probability, IObservationValueVector degreesOfFreedom, int start, int count) =>
            Map(probability, degreesOfFreedom, start, count, ChiDistInv);

        #endregion

        #region Financial functions and filters

        /// <summary>
        /// An exponential moving average: average = factor·value + (1 - factor)·average for each
        /// valid value. With factor 0.5, values 2, 4, 8 give 2, 3, 5.5.
        /// </summary>
        public static ObservationValueCollection EMean(IObservationValueVector series, ObservationValue factor, int start, int count)
        {
            // The average is first run over observations from the position RangeOf gives up to
            // start - 1. The range therefore continues earlier smoothing instead of restarting at
            // start.
            var (first, _) = RangeOf(series, start, count);
            double? average = null;
            for (var i = first; i < start; i++)
            {
                average = Smooth(average, series[i], factor.Value);
            }

            return Create(start, count, i =>
            {
                // Smooth runs for every observation, including missing ones, which leave the
                // average as it is.
                average = Smooth(average, series[i], factor.Value);
                // The average keeps running past a missing observation. That observation itself, a
                // missing factor, or an average not yet seeded gives Missing.
                return series[i].IsMissing || factor.IsMissing || average == null ? ObservationValue.Missing : new ObservationValue(average.Value, series[i].Properties);
            });
        }

        /// <summary>
        /// A missing value leaves the average unchanged, and the first valid value seeds it
        /// directly.
        /// </summary>
        private static double? Smooth(double? average, ObservationValue value, double factor) =>
            value.IsMissing ? average : (average == null ? value.Value : factor * value.Value + (1 - factor) * average.Value);

        public static ObservationValueCollection Rsi(IObservationValueVector series, ObservationValue length, int start, int count) =>
            Create(start, count, i =>
            {
                // The window asks for length + 1 observations because the index needs length
                // changes. A missing or sub-1 length, or no window, gives Missing.
                if (length.IsMissing || length.Value < 1 || Window(series, i, Number(length.Value + 1)) is not { } window)
                {
                    return ObservationValue.Missing;
                }

                double gains = 0, losses = 0;
                // Gains and losses are plain sums of the positive and negative steps in the
                // window, with no smoothing carried from earlier windows: for length 2 and 10, 12,
                // 11, gains are 2 and losses are 1.
                for (var k = 1; k < window.Length; k++)
                {
                    var change = window[k] - window[k - 1];
                    gains += Math.Max(change, 0);
                    losses += Math.Max(-change, 0);
                }

                // The index is 100·gains/(gains + losses), so the example gives 66.67. A flat
                // window has no movement and gives the neutral 50 instead of dividing by zero.
                return Number(gains + losses == 0 ? 50 : 100 * gains / (gains + losses));
            });

        /// <summary>
        /// The fall of each value below the highest value before it, as a fraction of that peak.
        /// </summary>
        public static ObservationValueCollection Drawdown(IObservationValueVector series, int start, int count)
        {
            var (first, _) = RangeOf(series, start, count);
            // The peak starts as the maximum of the valid values before start, from the position
            // RangeOf gives. With no such values it is NaN, which marks that no peak exists yet.
            var peak = ValidValues(series, first, start - first).DefaultIfEmpty(double.NaN).Max();
            return Create(start, count, i =>
            {
                if (series[i].IsMissing)
                {
                    // A missing observation is returned as it is and leaves the peak unchanged.
                    return series[i];
                }

                // The current value updates the peak before the ratio is taken, so a new high
                // gives 0: 100, 120, 90 give 0, 0 and -0.25.
                peak = double.IsNaN(peak) ? series[i].Value : Math.Max(peak, series[i].Value);
                return new ObservationValue(series[i].Value / peak - 1, series[i].Properties);
            });
        }

        public static ObservationValueCollection SeasonalAdjustmentAdditive(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue years, int start, int count)
        {
            // periods, from PeriodsPerYear, sets both the length of each window in Deviation and
            // the step between the years compared.
            var periods = PeriodsPerYear(context);
            // The seasonal deviation of an observation: its value less the mean of the year up to it.
            ObservationValue Deviation(int i) => Window(series, i, Number(periods)) is { } year ? series[i] - Number(year.Average()) : ObservationValue.Missing;
            return Create(start, count, i =>
            {
                // A missing or sub-1 years count, or a missing observation, gives Missing.
                if (years.IsMissing || years.Value < 1 || series[i].IsMissing)
                {
                    return ObservationValue.Missing;
                }

                // Deviations are taken at i, i - periods, i - 2·periods and so on, for the
                // truncated number of years; those without a full window drop out. With 4 periods
                // and 2 years, the deviations at i and i - 4 are averaged and subtracted from the
                // value at i.
                var deviations = Enumerable.Range(0, (int)years.Value).Select(k => Deviation(i - k * periods)).Where(d => !d.IsMissing).Select(d => d.Value).ToList();
                // If every deviation dropped out, the result is Missing rather than the raw value.
                return deviations.Count == 0 ? ObservationValue.Missing : series[i] - Number(deviations.Average());
            });
        }

        /// <summary>
        /// lambda sets how strongly the trend's second differences are penalized. The whole run of
        /// valid values is smoothed at once, so later values affect earlier trend points.
        /// </summary>
        public static ObservationValueCollection HPFilter(IObservationValueVector series, ObservationValue lambda, int start, int count) =>
            Filter(series, start, count, values => HodrickPrescott(values, lambda.Value));

        /// <summary>
        /// For each t the trend is solved again on the values up to t, and only its last point is
        /// kept, so no trend point uses later data; this costs one band solve per observation. The
        /// first two points equal the values, since fewer than three values are returned
        /// unsmoothed.
        /// </summary>
        public static ObservationValueCollection HPFilterOneSided(IObservationValueVector series, ObservationValue lambda, int start, int count) =>
            Filter(series, start, count, values => values.Select((_, t) => HodrickPrescott(values.Take(t + 1).ToArray(), lambda.Value)[t]).ToArray());

        /// <summary>
        /// The Baxter-King band pass filter for cycles between the short and long period, with the
        /// given number of leads and lags; the first and last leadLags values are null.
        /// </summary>
        public static ObservationValueCollection BKFilter(IObservationValueVector series, ObservationValue shortPeriod, ObservationValue longPeriod, ObservationValue leadLags, int start, int count) =>
            Filter(series, start, count, values =>
            {
                // k is the number of leads and lags; weights has k + 1 entries, where weights[j]
                // is the weight for distance j.
                var k = (int)leadLags.Value;
                var weights = IdealBandPassWeights(shortPeriod.Value, longPeriod.Value, k);
                // The symmetric filter's 2k + 1 weights sum to weights[0] + 2·Σweights[1..k].
                // Spreading the negative of that evenly over them makes the adjusted weights sum
                // to zero, so a constant series filters to 0.
                var adjustment = -(weights[0] + 2 * weights.Skip(1).Sum()) / (2 * k + 1);
                // The first and last k positions lack a full window and become NaN; elsewhere j
                // runs from -k to k over values[t - j]. A run shorter than 2k + 1 values gives NaN
                // everywhere.
                return values.Select((_, t) => t < k || t >= values.Length - k ? double.NaN
                    : Enumerable.Range(-k, 2 * k + 1).Sum(j => (weights[Math.Abs(j)] + adjustment) * values[t - j])).ToArray();
            });

        /// <summary>
        /// The asymmetric Christiano-Fitzgerald filter for a random walk: the drift is taken out and
        /// the weights of the end points make the filter sum to zero.
        /// </summary>
        public static ObservationValueCollection CFRandomWalkFilter(IObservationValueVector series, ObservationValue shortPeriod, ObservationValue longPeriod, int start, int count) =>
            Filter(series, start, count, values =>
            {
                var n = values.Length;
                // The drift is the slope of the line through the first and last values;
                // subtracting t·drift makes x[0] and x[n - 1] equal. Values 1, 3, 5 have drift 2
                // and become 1, 1, 1.
                var drift = n > 1 ? (values[n - 1] - values[0]) / (n - 1) : 0;
                var x = values.Select((v, t) => v - t * drift).ToArray();
                // The weights are built for distances up to n, more than any t ± j reaches.
                var b = IdealBandPassWeights(shortPeriod.Value, longPeriod.Value, n);
                // The weight of an end point at distance j collects the tail of the ideal weights:
                // -b[0]/2 - (b[1] + ... + b[j - 1]).
                double EndWeight(int j) => -0.5 * b[0] - b.Skip(1).Take(Math.Max(0, j - 1)).Sum();
                return x.Select((_, t) =>
                {
                    // x[t] itself takes b[0]. The two loops add the neighbours strictly between t
                    // and the two ends, each weighted by b at its distance.
                    var sum = b[0] * x[t];
                    for (var j = 1; j < n - 1 - t; j++)
                    {
                        sum += b[j] * x[t + j];
                    }

                    for (var j = 1; j < t; j++)
                    {
                        sum += b[j] * x[t - j];
                    }

                    // Unless t is the last point, x[n - 1] takes the end weight for its distance n
                    // - 1 - t.
                    if (t < n - 1)
                    {
                        sum += EndWeight(n - 1 - t) * x[n - 1];
                    }

                    // Likewise x[0] takes the end weight for distance t when t is not the first
                    // point; at t = 0, x[0] is weighted only by b[0].
                    if (t > 0)
                    {
                        sum += EndWeight(t) * x[0];
                    }

                    return sum;
                }).ToArray();
            });

        /// <summary>
        /// The asymmetric Christiano-Fitzgerald filter for a stationary series: the ideal band pass
        /// weights applied to all observations around the mean.
        /// </summary>
        public static ObservationValueCollection CFStationaryFilter(IObservationValueVector series, ObservationValue shortPeriod, ObservationValue longPeriod, int start, int count) =>
            Filter(series, start, count, values =>
            {
                // The mean is taken out, and each output is Σ b[|s - t|]·(values[s] - mean) over
                // every observation s. The weights reach to both ends of the run, and time grows
                // with the square of its length.
                var mean = values.Average();
                var b = IdealBandPassWeights(shortPeriod.Value, longPeriod.Value, values.Length);
                return values.Select((_, t) => values.Select((v, s) => b[Math.Abs(s - t)] * (v - mean)).Sum()).ToArray();
            });

        /// <summary>
        /// Weights of the ideal filter passing cycles between shortPeriod and longPeriod
        /// observations. a and b are the angular frequencies 2π/longPeriod and 2π/shortPeriod;
        /// weights[0] = (b - a)/π and weights[j] = (sin jb - sin ja)/(πj) for j = 1..count, giving
        /// count + 1 entries.
        /// </summary>
        private static double[] IdealBandPassWeights(double shortPeriod, double longPeriod, int count)
        {
            var a = 2 * Math.PI / longPeriod;
            var b = 2 * Math.PI / shortPeriod;
            var weights = new double[count + 1];
            weights[0] = (b - a) / Math.PI;
            for (var j = 1; j <= count; j++)
            {
                weights[j] = (Math.Sin(j * b) - Math.Sin(j * a)) / (Math.PI * j);
            }

            return weights;
        }

        /// <summary>
        /// Applies a filter to the values from the first to the last valid observation; a null
        /// value among them gives a null result.
        /// </summary>
        private static ObservationValueCollection Filter(IObservationValueVector series, int start, int count, Func<double[], double[]> filter)
        {
            // RangeOf gives the span to examine. StartValid and EndValid return the first and last
            // valid positions in it as values, and Missing when there are none.
            var (first, length) = RangeOf(series, start, count);
            var from = StartValid(series, first, length);
            var to = EndValid(series, first, length);
            if (from.IsMissing)
            {
                // With no valid value anywhere, the whole range is Missing.
                return Create(start, count, _ => ObservationValue.Missing);
            }

            // Every observation from the first to the last valid one is taken, gaps included, so a
            // gap is caught by the check below instead of being closed up.
            var values = Enumerable.Range((int)from.Value, (int)to.Value - (int)from.Value + 1).Select(i => series[i]).ToArray();
            if (values.Any(v => v.IsMissing))
            {
                return Create(start, count, _ => ObservationValue.Missing);
            }

            // The filter gets plain doubles and must return one result per input, since results
            // are read back by offset from the first valid position.
            var filtered = filter(values.Select(v => v.Value).ToArray());
            // Observations outside the valid run are Missing. Inside it, observation i takes
            // filtered[i - from] with its own properties.
            return Create(start, count, i => i < from.Value || i > to.Value ? ObservationValue.Missing : new ObservationValue(filtered[i - (int)from.Value], series[i].Properties));
        }

        /// <summary>
        /// The Hodrick-Prescott trend: solves (I + lambda D'D) trend = values, D the second
        /// difference, by elimination on the five diagonals of the symmetric system.
        /// </summary>
        private static double[] HodrickPrescott(double[] values, double lambda)
        {
            // With fewer than three values there is no second difference, and a non-positive
            // lambda adds no penalty, so a copy of the values is returned as the trend.
            var n = values.Length;
            if (n < 3 || lambda <= 0)
            {
                return (double[])values.Clone();
            }

            // Band storage: matrix[i, 2] is the diagonal entry of row i. matrix[i, 2 + d] is the
            // entry d columns to its right and matrix[i, 2 - d] the entry d columns to its left,
            // for d up to 2.
            var matrix = new double[n, 5];
            for (var i = 0; i < n - 2; i++)
            {
                // Each second-difference row (1, -2, 1) over columns i..i+2 adds lambda times its
                // outer product to rows and columns i..i+2.
                double[] row = { 1, -2, 1 };
                for (var r = 0; r < 3; r++)
                {
                    for (var c = 0; c < 3; c++)
                    {
                        // Entry (i + r, i + c) lands in band column c - r + 2. For n = 3 and
                        // lambda 1, the penalty is [[1, -2, 1], [-2, 4, -2], [1, -2, 1]].
                        matrix[i + r, c - r + 2] += lambda * row[r] * row[c];
                    }
                }
            }

            var rhs = (double[])values.Clone();
            for (var i = 0; i < n; i++)
            {
                // Adding the identity gives I + lambda·D'D, which is symmetric positive definite,
                // so the elimination below needs no pivoting.
                matrix[i, 2] += 1;
            }

            for (var i = 0; i < n; i++)
            {
                // Forward elimination clears the two entries under each diagonal and updates the
                // right-hand side in step. Row i reaches only two columns to the right, so the
                // band does not widen.
                for (var r = 1; r <= 2 && i + r < n; r++)
                {
                    // matrix[i + r, 2 - r] is the entry of row i + r at column i.
                    var factor = matrix[i + r, 2 - r] / matrix[i, 2];
                    for (var c = 0; c <= 2 && i + c < n; c++)
                    {
                        // Row i's entries at columns i..i+2 map to band columns 2 - r + c in row i
                        // + r.
                        matrix[i + r, 2 - r + c] -= factor * matrix[i, 2 + c];
                    }

                    rhs[i + r] -= factor * rhs[i];
                }
            }

            var trend = new double[n];
            // Back substitution runs from the last row, using the two entries to the right of each
            // diagonal. A straight line such as 1, 2, 3 comes out unchanged, because its second
            // differences are zero.
            for (var i = n - 1; i >= 0; i--)
            {
                var sum = rhs[i];
                for (var c = 1; c <= 2 && i + c < n; c++)
                {
                    sum -= matrix[i, 2 + c] * trend[i + c];
                }

                trend[i] = sum / matrix[i, 2];
            }

            return trend;
        }

        #endregion

        #region Statistics of values

        /// <summary>
        /// The median is the 50th percentile, so an even count averages the two middle values: 1,
        /// 2, 4, 7 give 3.
        /// </summary>
        private static double MedianOf(IReadOnlyList<double> values) => PercentileOf(values, 50);

        /// <summary>
        /// The p:th percentile, interpolating between the sorted values.
        /// </summary>
        private static double PercentileOf(IReadOnlyList<double> values, double percentile)
        {
            // Empty input, or a percentile outside 0..100, gives NaN.
            if (values.Count == 0 || percentile < 0 || percentile > 100)
            {
                return double.NaN;
            }

            var sorted = values.OrderBy(v => v).ToArray();
            // The rank runs from 0 to n - 1 and is interpolated: for 1, 2, 3, 4 and the 25th
            // percentile it is 0.75, giving 1 + 0.75·(2 - 1) = 1.75.
            var rank = percentile / 100 * (sorted.Length - 1);
            var low = (int)Math.Floor(rank);
            // At the 100th percentile low is the last index and there is no next value, so that
            // value itself is returned.
            return low + 1 < sorted.Length ? sorted[low] + (rank - low) * (sorted[low + 1] - sorted[low]) : sorted[low];
        }

        /// <summary>
        /// Where the value falls among the values, in percent, interpolating between them.
        /// </summary>
        private static double PercentRankOf(IReadOnlyList<double> values, double value)
        {
            var sorted = values.OrderBy(v => v).ToArray();
            if (sorted.Length < 2)
            {
                // A single value ranks 100 only when value equals it; otherwise a single value, or
                // none, gives NaN.
                return sorted.Length == 1 && value == sorted[0] ? 100 : double.NaN;
            }

            // A value at or beyond the smallest or largest is clamped to 0 or 100.
            if (value <= sorted[0])
            {
                return 0;
            }

            if (value >= sorted[^1])
            {
                return 100;
            }

            // below counts values strictly less than value, so sorted[below - 1] < value ≤
            // sorted[below]. The division therefore never meets a zero gap, even with duplicates.
            var below = sorted.Count(v => v < value);
            // For 10, 20, 30, 40 and 25: below is 2, the position is 1 + 5/10 = 1.5, and the
            // result is 100·1.5/3 = 50.
            var position = below - 1 + (value - sorted[below - 1]) / (sorted[below] - sorted[below - 1]);
            return 100 * position / (sorted.Length - 1);
        }

        /// <summary>
        /// The mean of the lowest (side -1) or highest (side 1) percentage of the values, or of the
        /// values without that percentage at both ends (side 0).
        /// </summary>
        private static double TailMean(IReadOnlyList<double> values, double percentage, int side)
        {
            // A percentage that is NaN, at or below 0, or at or above 100 gives NaN.
            if (double.IsNaN(percentage) || percentage <= 0 || percentage >= 100)
            {
                return double.NaN;
            }

            var sorted = values.OrderBy(v => v).ToList();
            // The trimmed mean drops floor(n·p/200) values at each end. A one-sided tail keeps
            // round(n·p/100) values but at least one, using Math.Round's default rounding of
            // midpoints to even. For 10 values and 20 percent, TrimMean drops 1 at each end and
            // LowerTailMean averages the lowest 2.
            var tail = side == 0 ? (int)(sorted.Count * percentage / 200) : Math.Max(1, (int)Math.Round(sorted.Count * percentage / 100));
            var selected = side switch
            {
                < 0 => sorted.Take(tail),
                > 0 => sorted.Skip(sorted.Count - tail),
                _ => sorted.Skip(tail).Take(sorted.Count - 2 * tail),
            };
            // An empty selection, such as no valid values, gives NaN instead of making Average
            // throw.
            return selected.DefaultIfEmpty(double.NaN).Average();
        }

        private static double VarianceOf(IReadOnlyList<double> values)
        {
            // The sample variance divides by n - 1, so fewer than two values give NaN; 1, 2, 3
            // give 1.
            if (values.Count < 2)
            {
                return double.NaN;
            }

            var mean = values.Average();
            return values.Sum(v => (v - mean) * (v - mean)) / (values.Count - 1);
        }

        /// <summary>
        /// The sample covariance with divisor n - 1; x and y must have the same length. One pair
        /// gives 0/0 = NaN and an empty list makes Average throw, so the whole-series callers first
        /// check for at least two pairs.
        /// </summary>
        private static double CovarianceOf(IReadOnlyList<double> x, IReadOnlyList<double> y)
        {
            var meanX = x.Average();
            var meanY = y.Average();
            return x.Select((v, i) => (v - meanX) * (y[i] - meanY)).Sum() / (x.Count - 1);
        }

        /// <summary>
        /// This is the Pearson correlation; a constant series has zero variance and gives NaN.
        /// </summary>
        private static double CorrelationOf(IReadOnlyList<double> x, IReadOnlyList<double> y) => CovarianceOf(x, y) / Math.Sqrt(VarianceOf(x) * VarianceOf(y));

        /// <summary>
        /// The intercept of the least squares line of y on x.
        /// </summary>
        private static double InterceptOf(IReadOnlyList<double> x, IReadOnlyList<double> y) => y.Average() - CovarianceOf(x, y) / VarianceOf(x) * x.Average();

        /// <summary>
        /// Positions 0 to count - 1 as doubles, used as the x values of a trend.
        /// </summary>
        private static double[] Positions(int count) => Enumerable.Range(0, count).Select(i => (double)i).ToArray();

        /// <summary>
        /// The sample skewness, as spreadsheets compute it.
        /// </summary>
        private static double SkewnessOf(IReadOnlyList<double> values)
        {
            // Needs at least three values because of the (n - 1)(n - 2) divisor.
            var n = values.Count;
            if (n < 3)
            {
                return double.NaN;
            }

            var mean = values.Average();
            var deviation = Math.Sqrt(VarianceOf(values));
            // Computes n/((n - 1)(n - 2))·Σz³, where z uses the sample standard deviation; the
            // cast to double keeps the ratio out of integer division. Symmetric values such as 1,
            // 2, 3 give 0.
            return (double)n / ((n - 1) * (n - 2)) * values.Sum(v => Math.Pow((v - mean) / deviation, 3));
        }

        /// <summary>
        /// The sample excess kurtosis, as spreadsheets compute it.
        /// </summary>
        private static double KurtosisOf(IReadOnlyList<double> values)
        {
            // n is a double so the products of n below are computed in floating point, not integer
            // arithmetic. Four values are the minimum because of the (n - 3) divisors.
            double n = values.Count;
            if (n < 4)
            {
                return double.NaN;
            }

            var mean = values.Average();
            var deviation = Math.Sqrt(VarianceOf(values));
            // The bias-corrected fourth moment minus the correction 3(n - 1)²/((n - 2)(n - 3)), so
            // a normal sample tends to 0.
            return n * (n + 1) / ((n - 1) * (n - 2) * (n - 3)) * values.Sum(v => Math.Pow((v - mean) / deviation, 4)) - 3 * (n - 1) * (n - 1) / ((n - 2) * (n - 3));
        }

        /// <summary>
        /// The average ranks (1 for the smallest) of the values.
        /// </summary>
        private static double[] Ranks(double[] values)
        {
            // A value's rank is the mean of its first and last 0-based positions in the sorted
            // copy, plus 1, so ties share an averaged rank: 5, 3, 5 give 2.5, 1, 2.5. Each lookup
            // scans the array, so time grows with the square of the length.
            var sorted = values.OrderBy(v => v).ToArray();
            return values.Select(v =>
            {
                var first = Array.IndexOf(sorted, v);
                var last = Array.LastIndexOf(sorted, v);
                return (first + last) / 2.0 + 1;
            }).ToArray();
        }

        #endregion
    }
}
