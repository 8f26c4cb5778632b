namespace ZallaRen.DataSeries;

using System;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Numerics;

/// <summary>
/// Calculations on observation value collections. Indexes are calendar indexes, as in the
/// collection's indexer; a value read outside a collection is missing, and missing values and
/// observation flags carry through the ObservationValue operators.
/// </summary>
public static class VectorCalculations
{
    private static readonly ObservationValue OneHundred = new ObservationValue(100d);
    private static readonly ObservationValue One = new ObservationValue(1d);

    public static ObservationValueCollection Add(ObservationValueCollection values, ObservationValue operand) => ForEach(values, v => v + operand);

    public static ObservationValueCollection Subtract(ObservationValueCollection values, ObservationValue operand) => ForEach(values, v => v - operand);

    public static ObservationValueCollection Multiply(ObservationValueCollection values, ObservationValue operand) => ForEach(values, v => v * operand);

    public static ObservationValueCollection Divide(ObservationValueCollection values, ObservationValue operand) => ForEach(values, v => v / operand);

    public static ObservationValueCollection Add(ObservationValueCollection left, ObservationValueCollection right) => Combine(left, right, (l, r) => l + r);

    public static ObservationValueCollection Subtract(ObservationValueCollection left, ObservationValueCollection right) => Combine(left, right, (l, r) => l - r);

    public static ObservationValueCollection Multiply(ObservationValueCollection left, ObservationValueCollection right) => Combine(left, right, (l, r) => l * r);

    public static ObservationValueCollection Divide(ObservationValueCollection left, ObservationValueCollection right) => Combine(left, right, (l, r) => l / r);

    /// <summary>
    /// The change from the value observationHorizon observations earlier: v[i] - v[i - h]. The
    /// result starts h observations after the input.
    /// </summary>
    public static ObservationValueCollection CalculateChangeOverPeriodValue(ObservationValueCollection values, int observationHorizon) =>
        CalculateChangeOverPeriodValue(values, i => i - observationHorizon);

    /// <summary>
    /// The change from the value at previousObservationIndex(i): v[i] - v[p(i)].
    /// </summary>
    public static ObservationValueCollection CalculateChangeOverPeriodValue(ObservationValueCollection values, Func<int, int> previousObservationIndex) =>
        OverPeriod(values, previousObservationIndex, (current, previous, _) => current - previous);

    /// <summary>
    /// The change in percent: (v[i] / v[i - h] - 1) * 100.
    /// </summary>
    public static ObservationValueCollection CalculateChangeOverPeriodPercent(ObservationValueCollection values, int observationHorizon) =>
        CalculateChangeOverPeriodPercent(values, i => i - observationHorizon);

    public static ObservationValueCollection CalculateChangeOverPeriodPercent(ObservationValueCollection values, Func<int, int> previousObservationIndex) =>
        OverPeriod(values, previousObservationIndex, (current, previous, _) => (current / previous - One) * OneHundred);

    /// <summary>
    /// The logarithmic change in percent: 100 * (ln v[i] - ln v[i - h]).
    /// </summary>
    public static ObservationValueCollection CalculateLogChangeOverPeriod(ObservationValueCollection values, int observationHorizon) =>
        CalculateLogChangeOverPeriod(values, i => i - observationHorizon);

    public static ObservationValueCollection CalculateLogChangeOverPeriod(ObservationValueCollection values, Func<int, int> previousObservationIndex) =>
        OverPeriod(values, previousObservationIndex, (current, previous, _) => OneHundred * (ObservationValue.Log(current) - ObservationValue.Log(previous)));

    /// <summary>
    /// The sum of the last observationHorizon values scaled to a year: sum * observationsPerYear / h.
    /// A missing value in the window makes the result missing. The result starts h - 1
    /// observations after the input, at the first full window.
    /// </summary>
    public static ObservationValueCollection CalculateAnnualRateValue(ObservationValueCollection values, int observationHorizon, int observationsPerYear)
    {
        var count = Math.Max(0, values.Count - observationHorizon + 1);
        var result = new ObservationValue[count];
        var factor = new ObservationValue((double)observationsPerYear / observationHorizon);
        for (int i = 0; i < count; i++)
        {
            var index = values.StartIndex + observationHorizon - 1 + i;
            var sum = ObservationValue.Zero;
            for (int j = 0; j < observationHorizon; j++)
            {
                sum += values[index - j];
            }
            result[i] = sum * factor;
        }
        return new ObservationValueCollection(result, values.StartIndex + observationHorizon - 1);
    }

    /// <summary>
    /// The change in percent raised to a yearly rate: ((v[i] / v[i - h]) ^ (observationsPerYear / h) - 1) * 100.
    /// </summary>
    public static ObservationValueCollection CalculateAnnualRatePercent(ObservationValueCollection values, int observationHorizon, int observationsPerYear)
    {
        var exponent = new ObservationValue((double)observationsPerYear / observationHorizon);
        return OverPeriod(values, i => i - observationHorizon, (current, previous, _) => (ObservationValue.Pow(current / previous, exponent) - One) * OneHundred);
    }

    /// <summary>
    /// As above, with the period of each observation given by previousObservationIndex; the
    /// exponent is the calendar's observations per year over the observations in the period.
    /// </summary>
    public static ObservationValueCollection CalculateAnnualRatePercent(ObservationValueCollection values, SeriesCalendar calendar, Func<int, int> previousObservationIndex)
    {
        var observationsPerYear = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Annual, Weekdays.All);
        return OverPeriod(values, previousObservationIndex,
            (current, previous, length) => (ObservationValue.Pow(current / previous, new ObservationValue(observationsPerYear / length)) - One) * OneHundred);
    }

    /// <summary>
    /// Mean of the valid values among count observations from startIndex; missing when there are none.
    /// </summary>
    public static ObservationValue Mean(ObservationValueCollection values, int startIndex, int count)
    {
        var sum = new SumKahan();
        int valid = 0;
        for (int i = startIndex; i < startIndex + count; i++)
        {
            var value = values[i];
            if (!value.IsMissing)
            {
                sum.Add(value.Value);
                valid++;
            }
        }
        return valid == 0 ? ObservationValue.Missing : new ObservationValue(sum.Sum / valid);
    }

    private static ObservationValueCollection ForEach(ObservationValueCollection values, Func<ObservationValue, ObservationValue> function)
    {
        var result = new ObservationValue[values.Count];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = function(values[values.StartIndex + i]);
        }
        return new ObservationValueCollection(result, values.StartIndex);
    }

    /// <summary>
    /// Applies the operator over the indexes that both collections cover.
    /// </summary>
    private static ObservationValueCollection Combine(ObservationValueCollection left, ObservationValueCollection right, Func<ObservationValue, ObservationValue, ObservationValue> function)
    {
        var start = Math.Max(left.StartIndex, right.StartIndex);
        var end = Math.Min(left.StartIndex + left.Count, right.StartIndex + right.Count);
        var result = new ObservationValue[Math.Max(0, end - start)];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = function(left[start + i], right[start + i]);
        }
        return new ObservationValueCollection(result, start);
    }

    /// <summary>
    /// Calculates function(v[i], v[p(i)], i - p(i)) for each i whose previous index lies in the
    /// collection; the result starts at the first such i.
    /// </summary>
    private static ObservationValueCollection OverPeriod(ObservationValueCollection values, Func<int, int> previousObservationIndex, Func<ObservationValue, ObservationValue, int, ObservationValue> function)
    {
        var end = values.StartIndex + values.Count;
        var first = values.StartIndex;
        while (first < end && previousObservationIndex(first) < values.StartIndex)
        {
            first++;
        }
        var result = new ObservationValue[end - first];
        for (int i = first; i < end; i++)
        {
            var previous = previousObservationIndex(i);
            result[i - first] = function(values[i], values[previous], i - previous);
        }
        return new ObservationValueCollection(result, first);
    }
}
