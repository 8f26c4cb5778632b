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

    public static ObservationValue Median(ObservationValueCollection values, int startIndex, int count) => FormulaFunctions.Median(values, startIndex, count);

    /// <summary>
    /// Smallest valid value among count observations from startIndex; missing when there are none.
    /// </summary>
    public static ObservationValue Min(ObservationValueCollection values, int startIndex, int count) => Extreme(values, startIndex, count, (value, best) => value < best);

    public static ObservationValue Max(ObservationValueCollection values, int startIndex, int count) => Extreme(values, startIndex, count, (value, best) => value > best);

    /// <summary>
    /// function of each of count values read from sourceStartIndex, placed from resultStartIndex;
    /// a missing value stays missing.
    /// </summary>
    public static ObservationValueCollection CalculateForEach(ObservationValueCollection values, Func<double, double> function, int sourceStartIndex, int resultStartIndex, int count)
    {
        var result = new ObservationValue[Math.Max(0, count)];
        for (int i = 0; i < result.Length; i++)
        {
            var value = values[sourceStartIndex + i];
            result[i] = value.IsMissing ? value : new ObservationValue(function(value.Value), value.Properties);
        }
        return new ObservationValueCollection(result, resultStartIndex);
    }

    /// <summary>
    /// Least squares line through the valid values among count observations from startIndex,
    /// with x counted from startIndex.
    /// </summary>
    public static LinearEquation CalculateLinearRegression(ObservationValueCollection values, int startIndex, int count)
    {
        double sumX = 0, sumY = 0, sumXX = 0, sumXY = 0;
        int n = 0;
        for (int i = 0; i < count; i++)
        {
            var value = values[startIndex + i];
            if (!value.IsMissing)
            {
                sumX += i;
                sumY += value.Value;
                sumXX += (double)i * i;
                sumXY += i * value.Value;
                n++;
            }
        }
        var slope = (n * sumXY - sumX * sumY) / (n * sumXX - sumX * sumX);
        var intercept = (sumY - slope * sumX) / n;
        return new LinearEquation(intercept, slope);
    }

    public static ObservationValueCollection ToObservationValueCollection(IObservationValueResultVector vector)
    {
        if (vector is ObservationValueCollection collection)
        {
            return collection;
        }
        var result = new ObservationValue[vector.Count];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = vector[vector.StartIndex + i];
        }
        return new ObservationValueCollection(result, vector.StartIndex);
    }

    private static ObservationValue Extreme(ObservationValueCollection values, int startIndex, int count, Func<ObservationValue, ObservationValue, bool> isBetter)
    {
        var best = ObservationValue.Missing;
        for (int i = startIndex; i < startIndex + count; i++)
        {
            var value = values[i];
            if (!value.IsMissing && (best.IsMissing || isBetter(value, best)))
            {
                best = value;
            }
        }
        return best;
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

/// <summary>
/// The line y = Intercept + Slope * x.
/// </summary>
public sealed class LinearEquation
{
    public LinearEquation(double intercept, double slope)
    {
        this.Intercept = intercept;
        this.Slope = slope;
    }

    public double Intercept { get; }

    public double Slope { get; }

    /// <summary>
    /// The line at x = firstX, firstX + 1, ... for count values, from index 0.
    /// </summary>
    public ObservationValueCollection CalculateObservations(int firstX, int count)
    {
        var result = new ObservationValue[count];
        for (int i = 0; i < count; i++)
        {
            result[i] = new ObservationValue(this.Intercept + this.Slope * (firstX + i));
        }
        return new ObservationValueCollection(result, 0);
    }
}
