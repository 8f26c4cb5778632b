using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;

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

        /// <summary>
        /// The differences of the given order at the given lag: each difference has lag values less.
        /// </summary>
        public static Vector Difference(this Vector vector, int order = 1, int lag = 1)
        {
            var result = vector;
            for (var k = 0; k < order; k++)
            {
                var previous = result;
                result = new Vector(Math.Max(0, previous.Count - lag), i => previous[i + lag] - previous[i]);
            }

            return result;
        }

        /// <summary>
        /// The last count values.
        /// </summary>
        public static Vector TakeFromEnd(this Vector vector, int count) => vector.Skip(vector.Count - count);

        /// <summary>
        /// Cuts the vector into columns of equal length, the first values making the first column.
        /// </summary>
        public static Matrix StackToColumnMatrix(this Vector vector, int columnCount, bool copy)
        {
            var rows = vector.Count / columnCount;
            return new Matrix(Enumerable.Range(0, columnCount).Select(c => vector.GetRange(c * rows, (c + 1) * rows)));
        }

        public static double SelfDotProduct(this Vector vector) => vector.DotProduct(vector);

        /// <summary>
        /// The variance around the mean, divided by the count less the given degrees of freedom.
        /// </summary>
        public static double Variance(this Vector vector, int degreesOfFreedom = 1)
        {
            var mean = vector.Average();
            return vector.Sum(x => (x - mean) * (x - mean)) / (vector.Count - degreesOfFreedom);
        }

        /// <summary>
        /// The standard deviation of the population, or of a sample (divided by the count less one).
        /// </summary>
        public static double StandardDeviation(this Vector vector, bool population) => Math.Sqrt(vector.Variance(population ? 0 : 1));

        public static double StandardDeviation(this Vector vector, int degreesOfFreedom) => Math.Sqrt(vector.Variance(degreesOfFreedom));

        /// <summary>
        /// Subtracts the mean from every value, in place.
        /// </summary>
        public static void Center(this Vector vector)
        {
            var mean = vector.Average();
            vector.Transform(x => x - mean);
        }

        /// <summary>
        /// The autocovariances at count lags from the first lag on: the sum of the products of the
        /// deviations from the mean that lie lag apart, divided by the length.
        /// </summary>
        public static Vector Autocovarianses(this Vector vector, int count, int firstLag)
        {
            var mean = vector.Average();
            return new Vector(count, k =>
            {
                var lag = firstLag + k;
                double sum = 0;
                for (var t = lag; t < vector.Count; t++)
                {
                    sum += (vector[t] - mean) * (vector[t - lag] - mean);
                }

                return sum / vector.Count;
            });
        }

        /// <summary>
        /// The gradient of the function at the vector, by central differences of the given step.
        /// </summary>
        public static Vector Gradient(this Vector vector, Func<Vector, double> function, double step) =>
            new Vector(vector.Count, i =>
            {
                var up = vector.Clone();
                var down = vector.Clone();
                up[i] += step;
                down[i] -= step;
                return (function(up) - function(down)) / (2 * step);
            });

        /// <summary>
        /// Replaces every value by the sum of the values up to it, in place.
        /// </summary>
        public static void Accumulate(this Vector vector)
        {
            for (var i = 1; i < vector.Count; i++)
            {
                vector[i] += vector[i - 1];
            }
        }

        /// <summary>
        /// Multiplies every value by the factor, in place.
        /// </summary>
        public static void Multiply(this Vector vector, double factor) => vector.Transform(x => x * factor);

        /// <summary>
        /// Cuts the vector into consecutive parts of the given lengths.
        /// </summary>
        public static IEnumerable<Vector> Split(this Vector vector, IEnumerable<int> lengths)
        {
            var offset = 0;
            foreach (var length in lengths)
            {
                yield return vector.GetRange(offset, offset + length);
                offset += length;
            }
        }

        /// <summary>
        /// The index of the last value that meets the condition, or -1.
        /// </summary>
        public static int LastIndexOf(this Vector vector, Func<double, bool> condition)
        {
            for (var i = vector.Count - 1; i >= 0; i--)
            {
                if (condition(vector[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// The values of the observations from start on, count of them (missing values as NaN).
        /// </summary>
        public static Vector AsVector(this ObservationValueCollection values, int start, int count) => new Vector(count, i => values[start + i].Value);

        /// <summary>
        /// The coefficients of an autoregression of the given order from the Yule-Walker equations,
        /// solved by the Durbin-Levinson recursion, with the intercept mean (1 - sum of the
        /// coefficients) first when there is a constant. With partialAutocorrelations it gives the
        /// partial autocorrelations of the orders 1 to order instead. The autocovariances are divided
        /// by the count less the given degrees of freedom.
        /// </summary>
        public static Vector YuleWalkerPartialAutocorrelations(this IEnumerable<double> values, int order, bool constant, bool partialAutocorrelations, int degreesOfFreedom)
        {
            var x = values.ToArray();
            var mean = x.Average();
            var autocovariances = new double[order + 1];
            for (var lag = 0; lag <= order; lag++)
            {
                double sum = 0;
                for (var t = lag; t < x.Length; t++)
                {
                    sum += (x[t] - mean) * (x[t - lag] - mean);
                }

                autocovariances[lag] = sum / Math.Max(1, x.Length - degreesOfFreedom);
            }

            var phi = new double[order + 1];
            var partial = new double[order];
            var variance = autocovariances[0];
            for (var k = 1; k <= order; k++)
            {
                var numerator = autocovariances[k];
                for (var j = 1; j < k; j++)
                {
                    numerator -= phi[j] * autocovariances[k - j];
                }

                var reflection = numerator / variance;
                var previous = (double[])phi.Clone();
                phi[k] = reflection;
                for (var j = 1; j < k; j++)
                {
                    phi[j] = previous[j] - reflection * previous[k - j];
                }

                variance *= 1 - reflection * reflection;
                partial[k - 1] = reflection;
            }

            if (partialAutocorrelations)
            {
                return new Vector(partial);
            }

            var coefficients = phi.Skip(1);
            return constant ? new Vector(coefficients.Prepend(mean * (1 - coefficients.Sum()))) : new Vector(coefficients);
        }
    }
}
