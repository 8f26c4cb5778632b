/*
 * Implements the scalar and vector forms of the formula language's built-in functions over
 * observation values. Vector forms build their result through Create, which calls a
 * per-observation function for each observation number from start on and anchors the array at
 * start; Map, Rolling and Aggregate add element-wise, windowed and whole-range work on top of it.
 * Many series operations first ask RangeOf whether the operand carries its own range, so a
 * computed result vector is scanned over its own observations rather than the call's. Observation
 * numbers passed in as values are rounded by ObservationNumber, and a missing one usually gives a
 * missing result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// The built-in functions of the formula language (<see cref="BuiltInFunctionProvider"/>). A
    /// scalar form works on numbers; a vector form works on series, indexed by observation number,
    /// and makes its result for the observations from <c>start</c> on, <c>count</c> of them. True is
    /// 1 and False 0; a missing operand gives a missing result, and a forecast operand a forecast.
    /// </summary>
    public static partial class FormulaFunctions
    {
        #region Helpers

        private static readonly ObservationValue True = new ObservationValue(1);

        private static readonly ObservationValue False = new ObservationValue(0);

        /// <summary>
        /// Used by IsNull and IsForecast. Their results don't go through Apply, so they never take
        /// on the operand's properties or become missing themselves.
        /// </summary>
        private static ObservationValue Bool(bool value) => value ? True : False;

        private static ObservationValue Number(double value) => new ObservationValue(value);

        private static ObservationValueCollection Create(int start, int count, Func<int, ObservationValue> value)
        {
            // Math.Max keeps a negative count from reaching the array size. A reversed range, such
            // as Cut with its end before its first observation, therefore yields an empty
            // collection instead of throwing.
            var values = new ObservationValue[Math.Max(0, count)];
            for (var i = 0; i < values.Length; i++)
            {
                // The callback receives the observation number, not the array slot. With start 5
                // and count 3 it is called with 5, 6 and 7.
                values[i] = value(start + i);
            }

            // Anchoring the collection at start lets callers index the result by the same
            // observation numbers that produced it.
            return new ObservationValueCollection(values, start);
        }

        /// <summary>
        /// Single-operand form: the result at each observation is the function applied to the
        /// series value at that same observation.
        /// </summary>
        private static ObservationValueCollection Map(IObservationValueVector series, int start, int count, Func<ObservationValue, ObservationValue> function) =>
            Create(start, count, i => function(series[i]));

        private static ObservationValueCollection Map(IObservationValueVector series1, IObservationValueVector series2, int start, int count, Func<ObservationValue, ObservationValue, ObservationValue> function) =>
            Create(start, count, i => function(series1[i], series2[i]));

        /// <summary>
        /// A missing operand is returned as it is. Otherwise the new value keeps the operand's
        /// properties, so a forecast input stays a forecast.
        /// </summary>
        private static ObservationValue Apply(ObservationValue value, Func<double, double> function) =>
            value.IsMissing ? value : new ObservationValue(function(value.Value), value.Properties);

        /// <summary>
        /// Either operand missing makes the value NaN without calling the function. The properties
        /// of both operands are combined, so a forecast 2 plus an actual 3 gives 5 flagged as a
        /// forecast.
        /// </summary>
        private static ObservationValue Apply(ObservationValue value1, ObservationValue value2, Func<double, double, double> function) =>
            new ObservationValue(value1.IsMissing || value2.IsMissing ? double.NaN : function(value1.Value, value2.Value), value1.Properties | value2.Properties);

        /// <summary>
        /// Turns a boolean test into 1 or 0 through Apply, so comparisons follow the same missing
        /// and property rules as arithmetic.
        /// </summary>
        private static ObservationValue Compare(ObservationValue value1, ObservationValue value2, Func<double, double, bool> comparison) =>
            Apply(value1, value2, (a, b) => comparison(a, b) ? 1 : 0);

        /// <summary>
        /// The observation numbers that a series covers: its own range when it has one, else the range of the call.
        /// </summary>
        private static (int Start, int Count) RangeOf(IObservationValueVector series, int start, int count) =>
            series is IObservationValueResultVector result ? (result.StartIndex, result.Count) : (start, count);

        /// <summary>
        /// Collects the non-missing values of the observations from start to start + count - 1, in
        /// order. Missing observations are dropped, not replaced by zero.
        /// </summary>
        private static List<double> ValidValues(IObservationValueVector series, int start, int count)
        {
            var values = new List<double>(count);
            for (var i = start; i < start + count; i++)
            {
                if (!series[i].IsMissing)
                {
                    values.Add(series[i].Value);
                }
            }

            return values;
        }

        /// <summary>
        /// The values of a window of the given length that ends at an observation, or null when the
        /// length is not positive or any value of the window is missing.
        /// </summary>
        private static double[]? Window(IObservationValueVector series, int end, ObservationValue length)
        {
            // A length that is missing or below 1 gives no window. A fractional length such as 2.7
            // passes this test and is truncated to 2 by the cast below.
            if (length.IsMissing || length.Value < 1)
            {
                return null;
            }

            var values = new double[(int)length.Value];
            for (var k = 0; k < values.Length; k++)
            {
                // The window ends at end and holds the oldest value first. For end 10 and length 3
                // it reads observations 8, 9 and 10.
                var value = series[end - values.Length + 1 + k];
                if (value.IsMissing)
                {
                    return null;
                }

                values[k] = value.Value;
            }

            return values;
        }

        /// <summary>
        /// A window that is null makes the observation missing. Number builds the result from the
        /// double alone, so flags such as Forecast on the window values are not carried over.
        /// </summary>
        private static ObservationValueCollection Rolling(IObservationValueVector series, Func<int, ObservationValue> length, int start, int count, Func<double[], double> function) =>
            Create(start, count, i => Window(series, i, length(i)) is { } window ? Number(function(window)) : ObservationValue.Missing);

        /// <summary>
        /// Convenience overload for a length that is the same at every observation.
        /// </summary>
        private static ObservationValueCollection Rolling(IObservationValueVector series, ObservationValue length, int start, int count, Func<double[], double> function) =>
            Rolling(series, _ => length, start, count, function);

        private static ObservationValue Aggregate(IObservationValueVector series, int start, int count, Func<List<double>, double> function)
        {
            // If every observation in the range is missing, the result is missing instead of the
            // function being called on an empty list.
            var values = ValidValues(series, start, count);
            return values.Count == 0 ? ObservationValue.Missing : Number(function(values));
        }

        /// <summary>
        /// The observations where both series have a value, as pairs of values.
        /// </summary>
        private static (double[] X, double[] Y) Pairs(IObservationValueVector series1, IObservationValueVector series2, int start, int count)
        {
            // Only observations where both series have a value are kept, so X[k] and Y[k] always
            // come from the same observation number.
            var x = new List<double>();
            var y = new List<double>();
            for (var i = start; i < start + count; i++)
            {
                if (!series1[i].IsMissing && !series2[i].IsMissing)
                {
                    x.Add(series1[i].Value);
                    y.Add(series2[i].Value);
                }
            }

            return (x.ToArray(), y.ToArray());
        }

        private static (double[] X, double[] Y)? WindowPairs(IObservationValueVector series1, IObservationValueVector series2, int end, ObservationValue length)
        {
            var x = Window(series1, end, length);
            var y = Window(series2, end, length);
            // Both windows must be complete; a missing value in either series or an invalid length
            // gives null.
            return x == null || y == null ? null : (x, y);
        }

        /// <summary>
        /// Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        private static int? ObservationNumber(ObservationValue value) => value.IsMissing ? null : (int)Math.Round(value.Value);

        #endregion

        #region Arithmetic and logic

        /// <summary>
        /// Add, Subtract, Multiply and Divide defer to ObservationValue's own operators, and their
        /// vector forms apply those operators observation by observation through Map.
        /// </summary>
        public static ObservationValue Add(ObservationValue value1, ObservationValue value2) => value1 + value2;

        public static ObservationValueCollection Add(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Add);

        public static ObservationValue Subtract(ObservationValue value1, ObservationValue value2) => value1 - value2;

        public static ObservationValueCollection Subtract(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Subtract);

        public static ObservationValue Multiply(ObservationValue value1, ObservationValue value2) => value1 * value2;

        public static ObservationValueCollection Multiply(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Multiply);

        public static ObservationValue Divide(ObservationValue value1, ObservationValue value2) => value1 / value2;

        public static ObservationValueCollection Divide(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Divide);

        /// <summary>
        /// Goes through Apply, so a missing operand stays missing and a forecast operand stays a
        /// forecast.
        /// </summary>
        public static ObservationValue Negate(ObservationValue value) => Apply(value, v => -v);

        public static ObservationValueCollection Negate(IObservationValueVector value, int start, int count) => Map(value, start, count, Negate);

        /// <summary>
        /// Each comparison gives 1 or 0, or NaN when either operand is missing. Its properties are
        /// the union of both operands' properties.
        /// </summary>
        public static ObservationValue Greater(ObservationValue value1, ObservationValue value2) => Compare(value1, value2, (a, b) => a > b);

        public static ObservationValueCollection Greater(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Greater);

        public static ObservationValue GreaterOrEqual(ObservationValue value1, ObservationValue value2) => Compare(value1, value2, (a, b) => a >= b);

        public static ObservationValueCollection GreaterOrEqual(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, GreaterOrEqual);

        public static ObservationValue Less(ObservationValue value1, ObservationValue value2) => Compare(value1, value2, (a, b) => a < b);

        public static ObservationValueCollection Less(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Less);

        public static ObservationValue LessOrEqual(ObservationValue value1, ObservationValue value2) => Compare(value1, value2, (a, b) => a <= b);

        public static ObservationValueCollection LessOrEqual(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, LessOrEqual);

        /// <summary>
        /// This is exact double equality, so 0.1 + 0.2 compared with 0.3 gives 0.
        /// </summary>
        public static ObservationValue Equal(ObservationValue value1, ObservationValue value2) => Compare(value1, value2, (a, b) => a == b);

        public static ObservationValueCollection Equal(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Equal);

        public static ObservationValue NotEqual(ObservationValue value1, ObservationValue value2) => Compare(value1, value2, (a, b) => a != b);

        public static ObservationValueCollection NotEqual(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, NotEqual);

        /// <summary>
        /// Gives 0 when IsValueTrue accepts the value and 1 otherwise. A missing operand passes
        /// through Apply unchanged.
        /// </summary>
        public static ObservationValue Not(ObservationValue value) => Apply(value, v => ObservationValue.IsValueTrue(v) ? 0 : 1);

        public static ObservationValueCollection Not(IObservationValueVector value, int start, int count) => Map(value, start, count, Not);

        /// <summary>
        /// Both operands are tested, with no short-circuit on missing. A missing operand gives NaN
        /// even when the other is false, and Or behaves the same way when the other is true.
        /// </summary>
        public static ObservationValue And(ObservationValue value1, ObservationValue value2) => Compare(value1, value2, (a, b) => ObservationValue.IsValueTrue(a) && ObservationValue.IsValueTrue(b));

        public static ObservationValueCollection And(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, And);

        public static ObservationValue Or(ObservationValue value1, ObservationValue value2) => Compare(value1, value2, (a, b) => ObservationValue.IsValueTrue(a) || ObservationValue.IsValueTrue(b));

        public static ObservationValueCollection Or(IObservationValueVector value1, IObservationValueVector value2, int start, int count) => Map(value1, value2, start, count, Or);

        /// <summary>
        /// The result is always 1 or 0 and never missing, which makes it usable as a condition for
        /// If.
        /// </summary>
        public static ObservationValue IsNull(ObservationValue value) => Bool(value.IsMissing);

        public static ObservationValueCollection IsNull(IObservationValueVector value, int start, int count) => Map(value, start, count, IsNull);

        public static ObservationValue IsForecast(ObservationValue value) => Bool(value.IsForecast);

        public static ObservationValueCollection IsForecast(IObservationValueVector value, int start, int count) => Map(value, start, count, IsForecast);

        public static ObservationValue Null() => ObservationValue.Missing;

        /// <summary>
        /// A missing condition is returned itself. Otherwise only the chosen branch is returned,
        /// with its own properties; the condition's properties are not merged in.
        /// </summary>
        public static ObservationValue If(ObservationValue condition, ObservationValue value1, ObservationValue value2) =>
            condition.IsMissing ? condition : (condition.IsTrue ? value1 : value2);

        /// <summary>
        /// The condition and both branches are read at the same observation number for each result.
        /// </summary>
        public static ObservationValueCollection If(IObservationValueVector condition, IObservationValueVector value1, IObservationValueVector value2, int start, int count) =>
            Create(start, count, i => If(condition[i], value1[i], value2[i]));

        public static ObservationValue Count(IObservationValueVector series, int start, int count) =>
            Number(Enumerable.Range(start, count).Count(i => series[i].IsTrue && !series[i].IsMissing));

        public static ObservationValueCollection Count(IObservationValueVector series, ObservationValue length, int start, int count) =>
            Create(start, count, i => length.IsMissing || length.Value < 1 ? ObservationValue.Missing : Number(Enumerable.Range(i - (int)length.Value + 1, (int)length.Value).Count(k => series[k].IsTrue && !series[k].IsMissing)));

        public static ObservationValue FlagForecast(ObservationValue value) => new ObservationValue(value, ObservationProperties.Forecast);

        public static ObservationValue FlagForecast(ObservationValue value, ObservationValue condition) =>
            condition.IsTrue ? FlagForecast(value) : new ObservationValue(value.Value, value.Properties & ~ObservationProperties.Forecast);

        public static ObservationValueCollection FlagForecast(IObservationValueVector value, int start, int count) => Map(value, start, count, FlagForecast);

        /// <summary>
        /// The value and the condition are paired at the same observation number.
        /// </summary>
        public static ObservationValueCollection FlagForecast(IObservationValueVector value, IObservationValueVector condition, int start, int count) => Map(value, condition, start, count, FlagForecast);

        #endregion

        #region Observation numbers and series operations

        /// <summary>
        /// Each observation holds its own number, so start 3 and count 2 give 3 and 4.
        /// </summary>
        public static ObservationValueCollection Counter(int start, int count) => Create(start, count, i => Number(i));

        public static ObservationValueCollection Counter(IObservationValueVector series, int start, int count)
        {
            // For a result vector the numbers span that vector's own range, which can differ from
            // the call's start and count.
            var (first, length) = RangeOf(series, start, count);
            return Create(first, length, i => Number(i));
        }

        /// <summary>
        /// The observation number is rounded, and a missing number gives a missing value instead of
        /// an index.
        /// </summary>
        public static ObservationValue At(IObservationValueVector series, ObservationValue observation) =>
            ObservationNumber(observation) is { } index ? series[index] : ObservationValue.Missing;

        /// <summary>
        /// Each observation of the second vector is read as a pointer into series.
        /// </summary>
        public static ObservationValueCollection At(IObservationValueVector series, IObservationValueVector observation, int start, int count) =>
            Create(start, count, i => At(series, observation[i]));

        public static ObservationValueCollection CutStart(IObservationValueVector series, ObservationValue observation, int start, int count) =>
            Cut(series, observation, Number(int.MaxValue), start, count);

        public static ObservationValueCollection CutEnd(IObservationValueVector series, ObservationValue observation, int start, int count) =>
            Cut(series, Number(int.MinValue), observation, start, count);

        public static ObservationValueCollection Cut(IObservationValueVector series, ObservationValue startObservation, ObservationValue endObservation, int start, int count)
        {
            // Both bounds are clamped to the call range, a missing bound falls back to that
            // range's edge, and the end is exclusive. With start 0 and count 10, Cut at 3 and 7
            // keeps observations 3 to 6. An end at or before the first observation gives an empty
            // result.
            var first = Math.Max(start, ObservationNumber(startObservation) ?? start);
            var end = Math.Min(start + count, ObservationNumber(endObservation) ?? start + count);
            return Create(first, end - first, i => series[i]);
        }

        public static ObservationValueCollection Trim(IObservationValueVector series, int start, int count)
        {
            // StartValid and EndValid use RangeOf, so a result vector is trimmed within its own
            // range. Missing values between the first and last valid ones are kept.
            var first = StartValid(series, start, count);
            var last = EndValid(series, start, count);
            // When no value is valid, the result is an empty collection anchored at start.
            return first.IsMissing ? Create(start, 0, i => series[i]) : Create((int)first.Value, (int)last.Value - (int)first.Value + 1, i => series[i]);
        }

        /// <summary>
        /// Returns the value at the first observation of the range even if it is missing.
        /// FirstValid skips missing values instead.
        /// </summary>
        public static ObservationValue First(IObservationValueVector series, int start, int count) => series[RangeOf(series, start, count).Start];

        public static ObservationValue Last(IObservationValueVector series, int start, int count)
        {
            var (first, length) = RangeOf(series, start, count);
            return series[first + length - 1];
        }

        /// <summary>
        /// StartValid gives an observation number or a missing value, and At turns it into the
        /// value there or a missing value.
        /// </summary>
        public static ObservationValue FirstValid(IObservationValueVector series, int start, int count) => At(series, StartValid(series, start, count));

        public static ObservationValue LastValid(IObservationValueVector series, int start, int count) => At(series, EndValid(series, start, count));

        public static ObservationValue LastNonForecast(IObservationValueVector series, int start, int count)
        {
            var (first, length) = RangeOf(series, start, count);
            // Scans backward from the end of the range, so the most recent actual value wins.
            for (var i = first + length - 1; i >= first; i--)
            {
                if (!series[i].IsMissing && !series[i].IsForecast)
                {
                    return series[i];
                }
            }

            return ObservationValue.Missing;
        }

        public static ObservationValue Start(int start, int count) => Number(start);

        public static ObservationValue Start(IObservationValueVector series, int start, int count) => Number(RangeOf(series, start, count).Start);

        /// <summary>
        /// The end is inclusive, so start 0 and count 10 give 9.
        /// </summary>
        public static ObservationValue End(int start, int count) => Number(start + count - 1);

        public static ObservationValue End(IObservationValueVector series, int start, int count)
        {
            var (first, length) = RangeOf(series, start, count);
            return Number(first + length - 1);
        }

        public static ObservationValue StartValid(IObservationValueVector series, int start, int count)
        {
            var (first, length) = RangeOf(series, start, count);
            // Returns the number of the first non-missing observation, not its value.
            for (var i = first; i < first + length; i++)
            {
                if (!series[i].IsMissing)
                {
                    return Number(i);
                }
            }

            return ObservationValue.Missing;
        }

        public static ObservationValue EndValid(IObservationValueVector series, int start, int count)
        {
            var (first, length) = RangeOf(series, start, count);
            for (var i = first + length - 1; i >= first; i--)
            {
                if (!series[i].IsMissing)
                {
                    return Number(i);
                }
            }

            return ObservationValue.Missing;
        }

        public static ObservationValue NextGreaterOrEqual(IObservationValueVector series, ObservationValue value, ObservationValue observation, int start, int count) =>
            FindGreaterOrEqual(series, value, observation, start, count, 1);

        public static ObservationValueCollection NextGreaterOrEqual(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector value, IObservationValueVector observation, int start, int count) =>
            Create(start, count, i => FindGreaterOrEqual(series, value[i], observation[i], start, count, 1));

        public static ObservationValue PreviousGreaterOrEqual(IObservationValueVector series, ObservationValue value, ObservationValue observation, int start, int count) =>
            FindGreaterOrEqual(series, value, observation, start, count, -1);

        public static ObservationValueCollection PreviousGreaterOrEqual(IFunctionEvaluationContext context, IObservationValueVector series, IObservationValueVector value, IObservationValueVector observation, int start, int count) =>
            Create(start, count, i => FindGreaterOrEqual(series, value[i], observation[i], start, count, -1));

        private static ObservationValue FindGreaterOrEqual(IObservationValueVector series, ObservationValue value, ObservationValue observation, int start, int count, int step)
        {
            // A missing threshold or a missing starting observation gives a missing result without
            // any search.
            if (value.IsMissing || ObservationNumber(observation) is not { } index)
            {
                return ObservationValue.Missing;
            }

            var (first, length) = RangeOf(series, start, count);
            // The loop stops at either edge of the range. A start outside the range runs no
            // iteration and gives a missing result. With range 0 to 9, observation 4 and step -1,
            // it checks 4, 3, 2, 1 and 0.
            for (var i = index; i >= first && i < first + length; i += step)
            {
                if (!series[i].IsMissing && series[i].Value >= value.Value)
                {
                    return Number(i);
                }
            }

            return ObservationValue.Missing;
        }

        public static ObservationValueCollection PreviousValidObservationNumber(IObservationValueVector series, int start, int count) =>
            Create(start, count, i => FindValid(series, i, start, count, -1));

        public static ObservationValue PreviousValidObservationNumber(IObservationValueVector series, ObservationValue observation, int start, int count) =>
            ObservationNumber(observation) is { } index ? FindValid(series, index, start, count, -1) : ObservationValue.Missing;

        public static ObservationValueCollection NextValidObservationNumber(IObservationValueVector series, int start, int count) =>
            Create(start, count, i => FindValid(series, i, start, count, 1));

        public static ObservationValue NextValidObservationNumber(IObservationValueVector series, ObservationValue observation, int start, int count) =>
            ObservationNumber(observation) is { } index ? FindValid(series, index, start, count, 1) : ObservationValue.Missing;

        private static ObservationValue FindValid(IObservationValueVector series, int index, int start, int count, int step)
        {
            var (first, length) = RangeOf(series, start, count);
            // The starting index itself is checked first, so an observation that already has a
            // value returns its own number.
            for (var i = index; i >= first && i < first + length; i += step)
            {
                if (!series[i].IsMissing)
                {
                    return Number(i);
                }
            }

            return ObservationValue.Missing;
        }

        public static ObservationValueCollection Join(IObservationValueVector series1, IObservationValueVector series2, ObservationValue observation, int start, int count)
        {
            // A missing join point throws instead of giving a missing result, because no split is
            // defined without one.
            var at = ObservationNumber(observation) ?? throw new FormulaEvaluationException("Join needs an observation number");
            // Observations before at come from series1, and at and after from series2.
            return Create(start, count, i => i < at ? series1[i] : series2[i]);
        }

        public static ObservationValueCollection JoinScaled(IObservationValueVector series1, IObservationValueVector series2, ObservationValue observation, int start, int count)
        {
            var at = ObservationNumber(observation) ?? throw new FormulaEvaluationException("JoinScaled needs an observation number");
            var overlap = Overlap(series1, series2, at, start, count);
            // The factor scales series1 to the level of series2 at the overlap. If series1 is 50
            // and series2 is 100 there, every observation before at is doubled.
            var factor = series2[overlap] / series1[overlap];
            return Create(start, count, i => i < at ? series1[i] * factor : series2[i]);
        }

        public static ObservationValueCollection JoinScaledAppend(IObservationValueVector series1, IObservationValueVector series2, ObservationValue observation, int start, int count)
        {
            var at = ObservationNumber(observation) ?? throw new FormulaEvaluationException("JoinScaledAppend needs an observation number");
            var overlap = Overlap(series1, series2, at, start, count);
            // The ratio is inverted here, so series2 is scaled to the level of series1 from at on,
            // and series1 is kept as it is.
            var factor = series1[overlap] / series2[overlap];
            return Create(start, count, i => i < at ? series1[i] : series2[i] * factor);
        }

        /// <summary>
        /// The observation where both series have a value that lies closest to the join: the first one
        /// at or after it, else the last one before it.
        /// </summary>
        private static int Overlap(IObservationValueVector series1, IObservationValueVector series2, int at, int start, int count)
        {
            // Zero values are excluded as well as missing ones, so the ratio taken at the overlap
            // never has a zero numerator or denominator.
            bool Both(int i) => !series1[i].IsMissing && !series2[i].IsMissing && series1[i].Value != 0 && series2[i].Value != 0;
            // Searches forward from the join point, but never before start.
            for (var i = Math.Max(at, start); i < start + count; i++)
            {
                if (Both(i))
                {
                    return i;
                }
            }

            // Falls back to searching backward from just before the join point. With start 0,
            // count 10 and at 12, the forward loop is empty and this one checks 9 down to 0.
            for (var i = Math.Min(at, start + count) - 1; i >= start; i--)
            {
                if (Both(i))
                {
                    return i;
                }
            }

            // No common non-zero observation in the call range is an error, not a missing result.
            throw new FormulaEvaluationException("The series must overlap with at least one valid observation");
        }

        public static ObservationValueCollection Extend(IObservationValueVector series, ObservationValue observation, ObservationValue value, int start, int count)
        {
            var at = ObservationNumber(observation);
            var last = EndValid(series, start, count);
            // The result grows to include the target observation. With start 0, count 10 and
            // observation 12 it covers 13 observations. A missing observation leaves the call
            // range as it is.
            var end = Math.Max(start + count, (at ?? start) + 1);
            // The value is written only at the target and only when the target lies after the last
            // valid observation. Every other observation, including the gap before the target,
            // comes from series.
            return Create(start, end - start, i => i == at && (last.IsMissing || at > last.Value) ? value : series[i]);
        }

        public static ObservationValueCollection ExtendLinear(IObservationValueVector series, ObservationValue observation, ObservationValue value, int start, int count)
        {
            var last = EndValid(series, start, count);
            // The series is copied unchanged when there is no target, no valid value, or the
            // target doesn't lie after the last valid observation.
            if (ObservationNumber(observation) is not { } at || last.IsMissing || at <= last.Value)
            {
                return Create(start, count, i => series[i]);
            }

            var from = (int)last.Value;
            var lastValue = series[from];
            var end = Math.Max(start + count, at + 1);
            // Interpolates linearly from the last valid value to value at the target. From 10 at
            // observation 7 to 16 at observation 10, observations 8 and 9 get 12 and 14.
            // Observations after the target, up to the end of the call range, are missing.
            return Create(start, end - start, i => i <= from ? series[i] : (i <= at ? lastValue + (value - lastValue) * Number((double)(i - from) / (at - from)) : ObservationValue.Missing));
        }

        public static ObservationValueCollection ExtendLastYoYForecast(IFunctionEvaluationContext context, IObservationValueVector series, ObservationValue observation, int start, int count)
        {
            var periods = PeriodsPerYear(context);
            var last = EndValid(series, start, count);
            if (ObservationNumber(observation) is not { } at || last.IsMissing || at <= last.Value)
            {
                return Create(start, count, i => series[i]);
            }

            var from = (int)last.Value;
            // The change is the ratio of the last valid value to the value one year (periods
            // observations) earlier.
            var change = series[from] / series[from - periods];
            var end = Math.Max(start + count, at + 1);
            var values = new ObservationValue[end - start];
            // The loop must run in ascending order, because later forecasts read earlier entries
            // of values.
            for (var i = start; i < end; i++)
            {
                // Each new observation is its value one year earlier times the change, flagged as
                // a forecast. Year-earlier values before start come from series, the rest from
                // this array. With 4 periods, last valid 11 and target 17, observation 16 uses the
                // forecast already made for observation 12, so the change compounds.
                values[i - start] = i <= from ? series[i] : (i <= at ? FlagForecast((i - periods < start ? series[i - periods] : values[i - periods - start]) * change) : ObservationValue.Missing);
            }

            return new ObservationValueCollection(values, start);
        }

        public static ObservationValueCollection Lag(IObservationValueVector series, ObservationValue length, int start, int count) =>
            Create(start, count, i => ObservationNumber(length) is { } lag ? series[i - lag] : ObservationValue.Missing);

        public static ObservationValueCollection Momentum(IObservationValueVector series, ObservationValue length, int start, int count) =>
            Create(start, count, i => ObservationNumber(length) is { } lag ? series[i] - series[i - lag] : ObservationValue.Missing);

        #endregion
    }
}
