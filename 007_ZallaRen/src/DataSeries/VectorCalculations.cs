namespace ZallaRen.DataSeries;

using System;
using System.Linq;
using System.Threading;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Numerics;
using ZallaRen.Numerical;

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

    /// <summary>
    /// The standard normal quantile that leaves confidencePercent percent of the distribution
    /// between minus and plus it: 68.3 gives about 1, 95 about 1.96.
    /// </summary>
    public static double StandardNormInvPercentile(double confidencePercent) => Distributions.NormDistributionInverse(0.5 + confidencePercent / 200d);

    /// <summary>
    /// The sample standard deviation of the valid values; missing with fewer than two.
    /// </summary>
    public static ObservationValue StandardDeviation(ObservationValueCollection values)
    {
        var mean = Mean(values, values.StartIndex, values.Count);
        var (sum, count) = SumAndCountValid(Multiply(Subtract(values, mean), Subtract(values, mean)));
        return count < 2 ? ObservationValue.Missing : new ObservationValue(Math.Sqrt(sum.Value / (count - 1)));
    }

    /// <summary>
    /// The standard deviation of values about fitted: the root of the sum of squared differences
    /// over one less than their count, as the smoothing bands take it; missing with fewer than two.
    /// </summary>
    public static ObservationValue StandardDeviation(ObservationValueCollection values, ObservationValueCollection fitted)
    {
        var differences = Subtract(values, fitted);
        var (sum, count) = SumAndCountValid(Multiply(differences, differences));
        return count < 2 ? ObservationValue.Missing : new ObservationValue(Math.Sqrt(sum.Value / (count - 1)));
    }

    /// <summary>
    /// The sum and the number of the valid values; the sum is missing when there are none.
    /// </summary>
    public static (ObservationValue Sum, int Count) SumAndCountValid(ObservationValueCollection values)
    {
        var sum = new SumKahan();
        int count = 0;
        foreach (var value in values)
        {
            if (!value.IsMissing)
            {
                sum.Add(value.Value);
                count++;
            }
        }
        return (count == 0 ? ObservationValue.Missing : new ObservationValue(sum.Sum), count);
    }

    /// <summary>
    /// The mean of each value and the length - 1 before it; the result starts at the first full
    /// window, and a missing value in a window makes that mean missing.
    /// </summary>
    public static ObservationValueCollection CalculateMovingAverage(ObservationValueCollection values, int length) =>
        Window(values, length - 1, 0, Enumerable.Repeat(1d / length, length).ToArray());

    /// <summary>
    /// The mean of a window centred on each value. An even length takes length + 1 values with
    /// half weight at both ends (the 2 x length average), so the window stays centred.
    /// </summary>
    public static ObservationValueCollection CalculateCenteredMovingAverage(ObservationValueCollection values, int length)
    {
        var half = length / 2;
        var weights = Enumerable.Repeat(1d / length, 2 * half + 1).ToArray();
        if (length % 2 == 0)
        {
            weights[0] = weights[weights.Length - 1] = 0.5 / length;
        }
        return Window(values, half, half, weights);
    }

    /// <summary>
    /// s = alpha * v[i] + (1 - alpha) * s, starting from the first valid value. A missing value
    /// gives a missing result and leaves s as it was.
    /// </summary>
    public static ObservationValueCollection CalculateExponentialWeightMovingAverage(ObservationValueCollection values, double alpha)
    {
        var result = new ObservationValue[values.Count];
        double? smoothed = null;
        for (int i = 0; i < result.Length; i++)
        {
            var value = values[values.StartIndex + i];
            if (value.IsMissing)
            {
                result[i] = value;
                continue;
            }
            smoothed = smoothed is null ? value.Value : alpha * value.Value + (1 - alpha) * smoothed.Value;
            result[i] = new ObservationValue(smoothed.Value, value.Properties);
        }
        return new ObservationValueCollection(result, values.StartIndex);
    }

    /// <summary>
    /// The Hodrick-Prescott trend of count values from startIndex: the tau minimising
    /// sum (v - tau)^2 + lambda * sum (second difference of tau)^2. A missing value in the range
    /// is refused with an ArgumentException.
    /// </summary>
    public static ObservationValueCollection CalculateHodrickPrescottFilter(ObservationValueCollection values, ObservationValue lambda, int startIndex, int count)
    {
        var trend = HodrickPrescottTrend(ValidRange(values, startIndex, count), lambda.Value);
        return new ObservationValueCollection(trend, startIndex);
    }

    /// <summary>
    /// The one-sided Hodrick-Prescott trend: each value is the last value of the two-sided trend
    /// of the values up to and including it, so no later value is used.
    /// </summary>
    public static ObservationValueCollection CalculateOneSidedHodrickPrescottFilter(ObservationValueCollection values, ObservationValue lambda, int startIndex, int count)
    {
        var data = ValidRange(values, startIndex, count);
        var result = new double[count];
        for (int i = 0; i < count; i++)
        {
            var trend = HodrickPrescottTrend(data.AsSpan(0, i + 1).ToArray(), lambda.Value);
            result[i] = trend[i];
        }
        return new ObservationValueCollection(result, startIndex);
    }

    /// <summary>
    /// The Baxter-King band-pass filter keeping cycles of shortPeriod to longPeriod observations:
    /// the ideal weights truncated at k on both sides and shifted to sum to zero. The result
    /// starts k observations after startIndex and ends k before the range does.
    /// </summary>
    public static ObservationValueCollection CalculateBaxterKingFilter(ObservationValueCollection values, int shortPeriod, int longPeriod, int k, int startIndex, int count, CancellationToken cancellationToken)
    {
        var data = ValidRange(values, startIndex, count);
        var ideal = BandPassWeights(shortPeriod, longPeriod, k);
        if (2 * k + 1 > count)
        {
            throw new ArgumentException("The filter needs more observations than twice its window");
        }
        var shift = -(ideal[0] + 2 * ideal.Skip(1).Sum()) / (2 * k + 1);
        var result = new double[count - 2 * k];
        for (int t = 0; t < result.Length; t++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var centre = t + k;
            var sum = (ideal[0] + shift) * data[centre];
            for (int j = 1; j <= k; j++)
            {
                sum += (ideal[j] + shift) * (data[centre - j] + data[centre + j]);
            }
            result[t] = sum;
        }
        return new ObservationValueCollection(result, startIndex + k);
    }

    /// <summary>
    /// The Christiano-Fitzgerald band-pass filter for a stationary series: the mean is removed and
    /// each value takes the ideal weights over all the values the range has on either side of it.
    /// </summary>
    public static ObservationValueCollection CalculateStationaryChristianoFitzgerald(ObservationValueCollection values, int shortPeriod, int longPeriod, int startIndex, int count, CancellationToken cancellationToken)
    {
        var data = ValidRange(values, startIndex, count);
        var ideal = BandPassWeights(shortPeriod, longPeriod, count);
        var mean = data.Average();
        var result = new double[count];
        for (int t = 0; t < count; t++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var sum = 0d;
            for (int i = 0; i < count; i++)
            {
                sum += ideal[Math.Abs(i - t)] * (data[i] - mean);
            }
            result[t] = sum;
        }
        return new ObservationValueCollection(result, startIndex);
    }

    /// <summary>
    /// The Christiano-Fitzgerald band-pass filter for a random walk: each value takes the ideal
    /// weights over the values between the ends of the range, and the first and last values take
    /// -B0 / 2 less the weights used on their side, so that the weights sum to zero.
    /// </summary>
    public static ObservationValueCollection CalculateRandomWalkChristianoFitzgerald(ObservationValueCollection values, int shortPeriod, int longPeriod, int startIndex, int count, CancellationToken cancellationToken)
    {
        var data = ValidRange(values, startIndex, count);
        var ideal = BandPassWeights(shortPeriod, longPeriod, count);
        var result = new double[count];
        for (int t = 0; t < count; t++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var weights = new double[count];
            weights[t] += ideal[0];
            var after = -ideal[0] / 2;
            for (int j = 1; j < count - 1 - t; j++)
            {
                weights[t + j] += ideal[j];
                after -= ideal[j];
            }
            weights[count - 1] += after;
            var before = -ideal[0] / 2;
            for (int j = 1; j < t; j++)
            {
                weights[t - j] += ideal[j];
                before -= ideal[j];
            }
            weights[0] += before;
            var sum = 0d;
            for (int i = 0; i < count; i++)
            {
                sum += weights[i] * data[i];
            }
            result[t] = sum;
        }
        return new ObservationValueCollection(result, startIndex);
    }

    /// <summary>
    /// The weights B0 .. Bn of the ideal filter passing periods of shortPeriod to longPeriod:
    /// B0 = (b - a) / pi, Bj = (sin jb - sin ja) / (pi j), with a = 2 pi / longPeriod and
    /// b = 2 pi / shortPeriod.
    /// </summary>
    private static double[] BandPassWeights(int shortPeriod, int longPeriod, int n)
    {
        if (shortPeriod < 2 || longPeriod <= shortPeriod)
        {
            throw new ArgumentException("The short period must be at least 2 and shorter than the long period");
        }
        var a = 2 * Math.PI / longPeriod;
        var b = 2 * Math.PI / shortPeriod;
        var weights = new double[n + 1];
        weights[0] = (b - a) / Math.PI;
        for (int j = 1; j <= n; j++)
        {
            weights[j] = (Math.Sin(j * b) - Math.Sin(j * a)) / (Math.PI * j);
        }
        return weights;
    }

    /// <summary>
    /// Classical seasonal adjustment. The trend is the centred moving average over a year; the
    /// factor of each season is the mean, over startIndex..endIndex, of value / trend
    /// (multiplicative) or value - trend (additive), scaled to mean 1 or shifted to mean 0. Each
    /// value is then divided by or reduced by its season's factor. For frequencies without a whole
    /// number of seasons in a year the values come back unchanged with no factors.
    /// </summary>
    public static (ObservationValueCollection Observations, ObservationValue[]? SeasonalComponent) CalculateSimpleSeasonalAdjustment(ObservationValueCollection values, SeriesCalendar calendar, int startIndex, int endIndex, bool isAdditive)
    {
        var perYear = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Annual);
        var seasons = (int)Math.Round(perYear);
        if (calendar.Frequency == SeriesCalendarFrequency.Ordinal || calendar.Frequency > SeriesCalendarFrequency.Monthly || seasons < 2 || Math.Abs(perYear - seasons) > 1e-9)
        {
            return (values, null);
        }
        int Season(int index) => (calendar.GetTimeFromIndex(index).Month - 1) * seasons / 12;
        var trend = CalculateCenteredMovingAverage(values, seasons);
        var sums = new double[seasons];
        var counts = new int[seasons];
        for (int i = startIndex; i <= endIndex; i++)
        {
            var ratio = isAdditive ? values[i] - trend[i] : values[i] / trend[i];
            if (!ratio.IsMissing && !double.IsInfinity(ratio.Value))
            {
                sums[Season(i)] += ratio.Value;
                counts[Season(i)]++;
            }
        }
        var factors = new double[seasons];
        for (int season = 0; season < seasons; season++)
        {
            factors[season] = counts[season] == 0 ? double.NaN : sums[season] / counts[season];
        }
        var mean = factors.Average();
        var component = new ObservationValue[seasons];
        for (int season = 0; season < seasons; season++)
        {
            component[season] = new ObservationValue(isAdditive ? factors[season] - mean : factors[season] / mean);
        }
        var adjusted = new ObservationValue[values.Count];
        for (int i = 0; i < adjusted.Length; i++)
        {
            var index = values.StartIndex + i;
            adjusted[i] = isAdditive ? values[index] - component[Season(index)] : values[index] / component[Season(index)];
        }
        return (new ObservationValueCollection(adjusted, values.StartIndex), component);
    }

    private static double[] ValidRange(ObservationValueCollection values, int startIndex, int count)
    {
        var data = new double[count];
        for (int i = 0; i < count; i++)
        {
            var value = values[startIndex + i];
            if (value.IsMissing)
            {
                throw new ArgumentException("The filter needs a value for every observation in the range");
            }
            data[i] = value.Value;
        }
        return data;
    }

    /// <summary>
    /// Solves (I + lambda D'D) tau = y, D the second difference, by a Cholesky decomposition of
    /// the five-band matrix.
    /// </summary>
    private static double[] HodrickPrescottTrend(double[] y, double lambda)
    {
        int n = y.Length;
        if (n < 3 || lambda == 0)
        {
            return (double[])y.Clone();
        }
        // a0[i] = A[i, i], a1[i] = A[i, i + 1], a2[i] = A[i, i + 2].
        var a0 = new double[n];
        var a1 = new double[n];
        var a2 = new double[n];
        double[] c = { 1, -2, 1 };
        for (int i = 0; i < n; i++)
        {
            a0[i] = 1;
        }
        for (int r = 0; r < n - 2; r++)
        {
            for (int a = 0; a < 3; a++)
            {
                a0[r + a] += lambda * c[a] * c[a];
                for (int b = a + 1; b < 3; b++)
                {
                    if (b - a == 1)
                    {
                        a1[r + a] += lambda * c[a] * c[b];
                    }
                    else
                    {
                        a2[r + a] += lambda * c[a] * c[b];
                    }
                }
            }
        }
        // l0[i] = L[i, i], l1[i] = L[i, i - 1], l2[i] = L[i, i - 2].
        var l0 = new double[n];
        var l1 = new double[n];
        var l2 = new double[n];
        for (int i = 0; i < n; i++)
        {
            l2[i] = i >= 2 ? a2[i - 2] / l0[i - 2] : 0;
            l1[i] = i >= 1 ? (a1[i - 1] - (i >= 2 ? l2[i] * l1[i - 1] : 0)) / l0[i - 1] : 0;
            var d = a0[i] - l1[i] * l1[i] - l2[i] * l2[i];
            if (!(d > 0))
            {
                throw new ArgumentException("The filter equations cannot be solved for these values");
            }
            l0[i] = Math.Sqrt(d);
        }
        var z = new double[n];
        for (int i = 0; i < n; i++)
        {
            z[i] = (y[i] - (i >= 1 ? l1[i] * z[i - 1] : 0) - (i >= 2 ? l2[i] * z[i - 2] : 0)) / l0[i];
        }
        var x = new double[n];
        for (int i = n - 1; i >= 0; i--)
        {
            x[i] = (z[i] - (i + 1 < n ? l1[i + 1] * x[i + 1] : 0) - (i + 2 < n ? l2[i + 2] * x[i + 2] : 0)) / l0[i];
        }
        return x;
    }

    /// <summary>
    /// The weighted sum of v[i - before .. i + after] for each i whose window lies in the collection.
    /// </summary>
    private static ObservationValueCollection Window(ObservationValueCollection values, int before, int after, double[] weights)
    {
        var result = new ObservationValue[Math.Max(0, values.Count - before - after)];
        for (int i = 0; i < result.Length; i++)
        {
            var first = values.StartIndex + i;
            var sum = ObservationValue.Zero;
            for (int j = 0; j < weights.Length; j++)
            {
                sum += values[first + j] * new ObservationValue(weights[j]);
            }
            result[i] = sum;
        }
        return new ObservationValueCollection(result, values.StartIndex + before);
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
