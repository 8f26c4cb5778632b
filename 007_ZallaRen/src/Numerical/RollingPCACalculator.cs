using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZallaRen.Common.Entities;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Principal components over moving or expanding windows of a set of series, from the latest
    /// start to the earliest end among them: for each window end, one row with the eigenvalues from
    /// the largest, or their cumulative proportion of the total in percent.
    /// </summary>
    public class RollingPCACalculator
    {
        private readonly Vector[] m_columns;

        public RollingPCACalculator(IList<ObservationValueCollection> series, SeriesCalendar calendar, PointInTime rangeStart, PointInTime rangeEnd)
        {
            int start = Math.Max(rangeStart.GetCalendarIndex(calendar, false), series.Max(s => s.StartIndex));
            int end = Math.Min(rangeEnd.GetCalendarIndex(calendar, true), series.Min(s => s.StartIndex + s.Count - 1));
            m_columns = series.Select(s => new Vector(Math.Max(0, end - start + 1), i => s[start + i].Value)).ToArray();
        }

        /// <summary>
        /// Windows of <paramref name="lookBack"/> + 1 observations, the first ending at the
        /// observation at <paramref name="lookBack"/>.
        /// </summary>
        public Matrix RollingPCA(int lookBack, int maximumSweeps, bool usingCorrelation, bool cumulativeProportion, CancellationToken cancellationToken) =>
            Calculate(end => end - lookBack, lookBack, maximumSweeps, usingCorrelation, cumulativeProportion, cancellationToken);

        /// <summary>
        /// Windows from the first observation, the first ending at the observation at
        /// <paramref name="lookBack"/>.
        /// </summary>
        public Matrix ExpandingPCA(int lookBack, int maximumSweeps, bool usingCorrelation, bool cumulativeProportion, CancellationToken cancellationToken) =>
            Calculate(_ => 0, lookBack, maximumSweeps, usingCorrelation, cumulativeProportion, cancellationToken);

        private Matrix Calculate(Func<int, int> windowStart, int lookBack, int maximumSweeps, bool usingCorrelation, bool cumulativeProportion, CancellationToken cancellationToken)
        {
            int length = m_columns.Length == 0 ? 0 : m_columns[0].Count;
            var result = new Matrix(Math.Max(0, length - lookBack), m_columns.Length);
            for (int end = lookBack; end < length; end++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                int start = windowStart(end);
                var window = m_columns.Select(column => column.GetRange(start, end + 1)).ToArray();
                if (window.Any(column => column.Any(double.IsNaN)))
                {
                    result.SetRow(new Vector(m_columns.Length, double.NaN), end - lookBack);
                    continue;
                }

                var centred = window.Select(column => PrincipalComponentAnalysisCalculator.Standardize(column, usingCorrelation)).ToArray();
                var values = PrincipalComponentAnalysisCalculator.Decompose(centred, true, maximumSweeps).Values;
                if (cumulativeProportion)
                {
                    double total = values.Sum(), sum = 0;
                    values = values.Select(value => (sum += value) / total * 100).ToArray();
                }

                result.SetRow(new Vector(values), end - lookBack);
            }

            return result;
        }
    }
}
