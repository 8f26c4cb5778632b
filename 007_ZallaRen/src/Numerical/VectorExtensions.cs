using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Parts, joins, order and moments of vectors.
    /// </summary>
    public static class VectorExtensions
    {
        public static Vector Take(this Vector vector, int count) => vector.GetRange(0, Math.Min(Math.Max(count, 0), vector.Count));

        public static Vector Skip(this Vector vector, int count) => vector.GetRange(Math.Min(Math.Max(count, 0), vector.Count), vector.Count);

        public static Vector Append(this Vector vector, double value) => new Vector(Enumerable.Append(vector, value));

        public static Vector Concat(this Vector vector, IEnumerable<double> values) => new Vector(Enumerable.Concat(vector, values));

        /// <summary>
        /// Sorts the vector in place, smallest first.
        /// </summary>
        public static void SortAscending(this Vector vector) => vector.AsSpan().Sort();

        /// <summary>
        /// The mean of the absolute deviations from the mean.
        /// </summary>
        public static double MeanAbsoluteDeviation(this Vector vector)
        {
            var mean = vector.Average();
            return vector.Average(x => Math.Abs(x - mean));
        }

        /// <summary>
        /// The median, by sorting a copy: the middle value, or the mean of the two middle values.
        /// </summary>
        public static double NaïveMedian(this Vector vector)
        {
            var sorted = vector.ToArray();
            Array.Sort(sorted);
            var middle = sorted.Length / 2;
            return sorted.Length % 2 == 1 ? sorted[middle] : (sorted[middle - 1] + sorted[middle]) / 2;
        }

        /// <summary>
        /// The standardized central moment of the given order: the mean of (x - mean)^order over
        /// the variance to the power order / 2 (3 gives the skewness, 4 the kurtosis).
        /// </summary>
        public static double Moment(this Vector vector, int order)
        {
            var mean = vector.Average();
            var variance = vector.Average(x => (x - mean) * (x - mean));
            return vector.Average(x => Math.Pow(x - mean, order)) / Math.Pow(variance, order / 2.0);
        }
    }
}
