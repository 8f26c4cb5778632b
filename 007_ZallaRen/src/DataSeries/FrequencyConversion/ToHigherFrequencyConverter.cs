using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.FrequencyConversion
{
    /// <summary>
    /// Converts a series to a higher frequency (quarters to months): the output periods that make
    /// up one input period get their values from that period's value.
    /// </summary>
    public abstract class ToHigherFrequencyConverter : ISeriesConverter
    {
        public Series Convert(Series series, SeriesCalendar outputCalendar)
        {
            var input = series.Observations;
            var inputCalendar = series.Calendar;
            if (input.Count == 0)
            {
                return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(Array.Empty<ObservationValue>(), outputCalendar.StartIndex), outputCalendar, series.MetaAttributes, series.Labels);
            }

            var (start, count) = outputCalendar.GetRangeOfOtherSeries(inputCalendar, input.StartIndex, input.Count, true);
            var values = new ObservationValue[count];
            Array.Fill(values, ObservationValue.Missing);
            var periods = new List<(int Start, int Count, ObservationValue Value)>(input.Count);
            for (int index = input.StartIndex; index < input.StartIndex + input.Count; index++)
            {
                var (periodStart, periodCount) = outputCalendar.GetRangeOfOtherSeries(inputCalendar, index, 1, true);
                periods.Add((periodStart - start, periodCount, input[index]));
            }

            Distribute(periods, values);
            return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(values, start), outputCalendar, series.MetaAttributes, series.Labels);
        }

        /// <summary>
        /// Fills values (all missing at first) from the input periods, each given by its first
        /// position in values, the number of output periods it spans and its value.
        /// </summary>
        protected abstract void Distribute(IReadOnlyList<(int Start, int Count, ObservationValue Value)> periods, ObservationValue[] values);

        protected static void ForEachPosition(IReadOnlyList<(int Start, int Count, ObservationValue Value)> periods, ObservationValue[] values, Func<(int Start, int Count, ObservationValue Value), int, ObservationValue> valueAt)
        {
            foreach (var period in periods)
            {
                for (int i = 0; i < period.Count; i++)
                {
                    int position = period.Start + i;
                    if (position >= 0 && position < values.Length)
                    {
                        values[position] = valueAt(period, i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every output period gets the value of its input period.
    /// </summary>
    public sealed class DuplicateToHigherFrequencyConverter : ToHigherFrequencyConverter
    {
        protected override void Distribute(IReadOnlyList<(int Start, int Count, ObservationValue Value)> periods, ObservationValue[] values)
            => ForEachPosition(periods, values, (period, _) => period.Value);
    }

    /// <summary>
    /// The value goes to the last output period of its input period; the others stay missing.
    /// </summary>
    public sealed class PulseToHigherFrequencyConverter : ToHigherFrequencyConverter
    {
        protected override void Distribute(IReadOnlyList<(int Start, int Count, ObservationValue Value)> periods, ObservationValue[] values)
            => ForEachPosition(periods, values, (period, i) => i == period.Count - 1 ? period.Value : ObservationValue.Missing);
    }

    /// <summary>
    /// For flows: the value is split evenly over the output periods, so their sum is the value.
    /// </summary>
    public sealed class FlowToHigherFrequencyConverter : ToHigherFrequencyConverter
    {
        protected override void Distribute(IReadOnlyList<(int Start, int Count, ObservationValue Value)> periods, ObservationValue[] values)
            => ForEachPosition(periods, values, (period, _) => period.Value / new ObservationValue(period.Count));
    }

    /// <summary>
    /// For percentage changes: each output period gets the change that, compounded over the input
    /// period, gives its change; 21% over two periods gives 10% each.
    /// </summary>
    public sealed class PercentageChangeToHigherFrequencyConverter : ToHigherFrequencyConverter
    {
        protected override void Distribute(IReadOnlyList<(int Start, int Count, ObservationValue Value)> periods, ObservationValue[] values)
            => ForEachPosition(periods, values, (period, _) => period.Value.IsMissing
                ? ObservationValue.Missing
                : new ObservationValue((Math.Pow(1 + period.Value.Value / 100, 1.0 / period.Count) - 1) * 100));
    }

    /// <summary>
    /// Interpolations place each value at the last output period of its input period and fill the
    /// periods between two such points; the periods before the first point stay missing.
    /// </summary>
    public abstract class InterpolatingToHigherFrequencyConverter : ToHigherFrequencyConverter
    {
        protected override void Distribute(IReadOnlyList<(int Start, int Count, ObservationValue Value)> periods, ObservationValue[] values)
        {
            var x = new List<double>();
            var y = new List<double>();
            foreach (var period in periods)
            {
                if (!period.Value.IsMissing && period.Count > 0)
                {
                    x.Add(period.Start + period.Count - 1);
                    y.Add(period.Value.Value);
                }
            }

            if (x.Count == 0)
            {
                return;
            }

            var interpolate = CreateInterpolation(x, y);
            for (int position = (int)x[0]; position <= (int)x[x.Count - 1] && position < values.Length; position++)
            {
                if (position >= 0)
                {
                    values[position] = new ObservationValue(interpolate(position));
                }
            }
        }

        /// <summary>
        /// The function through the points (x ascending) that gives the values between them.
        /// </summary>
        protected abstract Func<double, double> CreateInterpolation(IReadOnlyList<double> x, IReadOnlyList<double> y);

        protected static int Segment(IReadOnlyList<double> x, double position)
        {
            int segment = 0;
            while (segment < x.Count - 2 && position > x[segment + 1])
            {
                segment++;
            }

            return segment;
        }
    }

    /// <summary>
    /// A straight line between each two points.
    /// </summary>
    public sealed class LinearInterpolationToHigherFrequencyConverter : InterpolatingToHigherFrequencyConverter
    {
        protected override Func<double, double> CreateInterpolation(IReadOnlyList<double> x, IReadOnlyList<double> y)
            => position =>
            {
                if (x.Count == 1)
                {
                    return y[0];
                }

                int i = Segment(x, position);
                return y[i] + (y[i + 1] - y[i]) * (position - x[i]) / (x[i + 1] - x[i]);
            };
    }

    /// <summary>
    /// The parabola through three neighbouring points.
    /// </summary>
    public sealed class QuadraticInterpolationToHigherFrequencyConverter : InterpolatingToHigherFrequencyConverter
    {
        protected override Func<double, double> CreateInterpolation(IReadOnlyList<double> x, IReadOnlyList<double> y)
            => position =>
            {
                if (x.Count < 3)
                {
                    return x.Count == 1 ? y[0] : y[0] + (y[1] - y[0]) * (position - x[0]) / (x[1] - x[0]);
                }

                int first = Math.Min(Segment(x, position), x.Count - 3);
                double result = 0;
                for (int j = first; j < first + 3; j++)
                {
                    double term = y[j];
                    for (int k = first; k < first + 3; k++)
                    {
                        if (k != j)
                        {
                            term *= (position - x[k]) / (x[j] - x[k]);
                        }
                    }

                    result += term;
                }

                return result;
            };
    }

    /// <summary>
    /// The natural cubic spline through the points.
    /// </summary>
    public sealed class CubicInterpolationToHigherFrequencyConverter : InterpolatingToHigherFrequencyConverter
    {
        protected override Func<double, double> CreateInterpolation(IReadOnlyList<double> x, IReadOnlyList<double> y)
        {
            int n = x.Count;
            if (n < 3)
            {
                return position => n == 1 ? y[0] : y[0] + (y[1] - y[0]) * (position - x[0]) / (x[1] - x[0]);
            }

            // Second derivatives from the tridiagonal system of the natural spline (zero at both ends).
            var m = new double[n];
            var c = new double[n];
            var d = new double[n];
            for (int i = 1; i < n - 1; i++)
            {
                double h0 = x[i] - x[i - 1];
                double h1 = x[i + 1] - x[i];
                double a = h0;
                double b = 2 * (h0 + h1);
                double r = 6 * ((y[i + 1] - y[i]) / h1 - (y[i] - y[i - 1]) / h0);
                double denominator = b - a * c[i - 1];
                c[i] = h1 / denominator;
                d[i] = (r - a * d[i - 1]) / denominator;
            }

            for (int i = n - 2; i >= 1; i--)
            {
                m[i] = d[i] - c[i] * m[i + 1];
            }

            return position =>
            {
                int i = Segment(x, position);
                double h = x[i + 1] - x[i];
                double t0 = x[i + 1] - position;
                double t1 = position - x[i];
                return m[i] * t0 * t0 * t0 / (6 * h) + m[i + 1] * t1 * t1 * t1 / (6 * h)
                    + (y[i] / h - m[i] * h / 6) * t0 + (y[i + 1] / h - m[i + 1] * h / 6) * t1;
            };
        }

    }
}
