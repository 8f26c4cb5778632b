using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// The principal components of a set of series over the span they have in common: the
    /// eigenvalues and eigenvectors (as columns) of their covariance or correlation matrix, and the
    /// centred (or standardized) series projected on the eigenvectors.
    /// </summary>
    public class PrincipalComponentAnalysisCalculator
    {
        private readonly SeriesIntersection m_intersection;
        private readonly Vector[] m_columns;
        private Vector[] m_standardized = Array.Empty<Vector>();
        private int[] m_order = Array.Empty<int>();

        public PrincipalComponentAnalysisCalculator(IList<ObservationValueCollection> series, SeriesCalendar calendar, PointInTime rangeStart, PointInTime rangeEnd)
        {
            m_intersection = new SeriesIntersection(series, calendar, rangeStart, rangeEnd);
            m_columns = series.Select(s => m_intersection.GetVector(s)).ToArray();
        }

        /// <summary>
        /// The eigenvalues, the largest first when sorted.
        /// </summary>
        public IReadOnlyList<ObservationValue> Eigenvalues { get; private set; } = Array.Empty<ObservationValue>();

        /// <summary>
        /// One row per series, one column per eigenvalue, in the order of <see cref="Eigenvalues"/>.
        /// </summary>
        public Matrix Eigenvectors { get; private set; } = new Matrix(0, 0);

        /// <param name="usingCorrelation">Decompose the correlation matrix (standardized series)
        /// instead of the covariance matrix.</param>
        /// <param name="sortDescending">Order the eigenvalues from the largest; otherwise they stay
        /// in the order of the decomposition.</param>
        public void Solve(bool usingCorrelation, bool sortDescending)
        {
            if (m_intersection.Count < 2)
            {
                throw new InvalidOperationException("The series have too few observations in common.");
            }

            if (m_columns.Any(column => column.Any(double.IsNaN)))
            {
                throw new InvalidOperationException("The series have missing values in the range they have in common.");
            }

            m_standardized = m_columns.Select(column => Standardize(column, usingCorrelation)).ToArray();
            (double[] values, Matrix vectors, m_order) = Decompose(m_standardized, sortDescending, 100);
            Eigenvalues = values.Select(value => new ObservationValue(value)).ToArray();
            Eigenvectors = vectors;
        }

        /// <summary>
        /// The position among the input series that the eigenvalue at <paramref name="index"/> had
        /// before the eigenvalues were ordered.
        /// </summary>
        public int MapOriginalSeriesIndex(int index) => m_order[index];

        public IEnumerable<ObservationValueCollection> ProjectFirstObservationValueCollections(int count) => Project(0, count);

        public IEnumerable<ObservationValueCollection> ProjectLastObservationValueCollections(int count) => Project(Eigenvectors.ColumnCount - count, count);

        public IEnumerable<ObservationValueCollection> ProjectAllObservationValueCollections() => Project(0, Eigenvectors.ColumnCount);

        private IEnumerable<ObservationValueCollection> Project(int first, int count)
        {
            for (int component = first; component < first + count; component++)
            {
                int k = component;
                var scores = new Vector(m_intersection.Count, t => Enumerable.Range(0, m_standardized.Length).Sum(i => m_standardized[i][t] * Eigenvectors[i, k]));
                yield return m_intersection.GetValues(scores);
            }
        }

        /// <summary>
        /// The series less its mean, divided by its sample standard deviation for a correlation.
        /// </summary>
        internal static Vector Standardize(Vector values, bool usingCorrelation)
        {
            var centred = values - values.Mean();
            if (!usingCorrelation)
            {
                return centred;
            }

            double deviation = Math.Sqrt(centred.DotProduct(centred) / (centred.Count - 1));
            if (deviation == 0)
            {
                throw new InvalidOperationException("A series without variation has no correlation.");
            }

            return centred / deviation;
        }

        /// <summary>
        /// The eigenvalues and eigenvectors of the sample covariance of the centred columns, each
        /// eigenvector signed so that its largest element is positive, and for each position the
        /// position the eigenvalue had before ordering.
        /// </summary>
        internal static (double[] Values, Matrix Vectors, int[] Order) Decompose(IReadOnlyList<Vector> centred, bool sortDescending, int maximumSweeps)
        {
            int n = centred.Count;
            var covariance = new SymmetricMatrix(n);
            for (int row = 0; row < n; row++)
            {
                for (int column = 0; column <= row; column++)
                {
                    covariance[row, column] = centred[row].DotProduct(centred[column]) / (centred[row].Count - 1);
                }
            }

            var (values, vectors) = MatrixSpectra.SymmetricEigen(covariance, maximumSweeps);
            var order = Enumerable.Range(0, n).ToArray();
            if (sortDescending)
            {
                order = order.OrderByDescending(i => values[i]).ToArray();
            }

            var sorted = new Matrix(n, n);
            for (int k = 0; k < n; k++)
            {
                var column = vectors.GetColumn(order[k]);
                double largest = column.OrderByDescending(Math.Abs).First();
                sorted.SetColumn(largest < 0 ? -column : column, k);
            }

            return (order.Select(i => values[i]).ToArray(), sorted, order);
        }
    }
}
