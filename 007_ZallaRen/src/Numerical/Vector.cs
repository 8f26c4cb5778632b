/*
 * Holds a fixed-length array of doubles and provides element-wise arithmetic, a dot product, a
 * norm and range copying on it. The arithmetic operators go through Combine for two vectors and
 * Map for a vector with a scalar. Combine checks that the lengths match, and both always return a
 * new vector. Transform, SetRange, the indexer and AsSpan change the stored values in place. The
 * list interfaces support reading and indexing, but every member that would change the length
 * throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// A dense vector of doubles; the arithmetic operators work element by element.
    /// </summary>
    public class Vector : IList<double>, IReadOnlyList<double>
    {
        /// <summary>
        /// The length is set at construction and never changes; only element values are written
        /// afterwards.
        /// </summary>
        private readonly double[] m_data;

        public Vector(int count)
        {
            m_data = new double[count];
        }

        public Vector(int count, double value)
            : this(count)
        {
            Array.Fill(m_data, value);
        }

        public Vector(int count, Func<int, double> valueAt)
            : this(count)
        {
            for (int i = 0; i < count; i++)
            {
                m_data[i] = valueAt(i);
            }
        }

        public Vector(double[] values)
        {
            // The array is cloned, so later changes to the caller's array do not reach this
            // vector.
            m_data = (double[])values.Clone();
        }

        public Vector(IEnumerable<double> values)
        {
            m_data = values.ToArray();
        }

        /// <summary>
        /// The vectors stacked one after the other.
        /// </summary>
        public Vector(IEnumerable<Vector> vectors)
        {
            // For vectors [1, 2] and [3] the result is [1, 2, 3], and an empty sequence gives an
            // empty vector.
            m_data = vectors.SelectMany(v => v).ToArray();
        }

        public int Count => m_data.Length;

        public int Length => m_data.Length;

        /// <summary>
        /// Throws IndexOutOfRangeException on an empty vector.
        /// </summary>
        public double LastValue => m_data[m_data.Length - 1];

        public bool IsReadOnly => false;

        public double this[int index]
        {
            get => m_data[index];
            set => m_data[index] = value;
        }

        /// <summary>
        /// Returns a copy. AsSpan, by contrast, exposes the stored array, so writes through the
        /// span change the vector.
        /// </summary>
        public double[] ToArray() => (double[])m_data.Clone();

        public Vector Clone() => new Vector(m_data);

        /// <summary>
        /// The values as observations from startIndex, each with the given properties.
        /// </summary>
        public ObservationValueCollection AsObservations(int startIndex, ObservationProperties properties = ObservationProperties.None) => m_data.ToObservationValueCollection(startIndex, properties);

        public Span<double> AsSpan() => m_data;

        /// <summary>
        /// The elements from start up to, not including, end.
        /// </summary>
        public Vector GetRange(int start, int end) => new Vector(m_data.AsSpan(start, end - start).ToArray());

        /// <summary>
        /// Copies values into this vector from position start on.
        /// </summary>
        public void SetRange(int start, IReadOnlyList<double> values)
        {
            // This overload checks no length. Values that run past the end throw
            // IndexOutOfRangeException, but only after the earlier positions have already been
            // written.
            for (int i = 0; i < values.Count; i++)
            {
                m_data[start + i] = values[i];
            }
        }

        /// <summary>
        /// Copies values into the positions start up to, not including, end.
        /// </summary>
        public void SetRange(int start, int end, IReadOnlyList<double> values)
        {
            // For start 2 and end 5, exactly three values are accepted. The check happens before
            // any write, unlike the two-argument overload.
            if (end - start != values.Count)
            {
                throw new ArgumentException("The range must have the length of the values", nameof(values));
            }

            SetRange(start, values);
        }

        /// <summary>
        /// Indices may repeat and come in any order: selection [2, 0, 2] of [a, b, c] gives [c, a,
        /// c].
        /// </summary>
        public Vector GetSelection(int[] selection) => new Vector(selection.Select(i => m_data[i]));

        public void Transform(Func<double, double> function)
        {
            // Overwrites each stored value with the function's result, in place.
            for (int i = 0; i < m_data.Length; i++)
            {
                m_data[i] = function(m_data[i]);
            }
        }

        public double DotProduct(Vector other)
        {
            // Throws ArgumentException for differing lengths before any summing.
            CheckSameCount(this, other);
            double sum = 0;
            for (int i = 0; i < m_data.Length; i++)
            {
                sum += m_data[i] * other.m_data[i];
            }

            return sum;
        }

        /// <summary>
        /// The Euclidean length.
        /// </summary>
        public double Norm() => Math.Sqrt(DotProduct(this));

        public double Sum()
        {
            double sum = 0;
            foreach (var value in m_data)
            {
                sum += value;
            }

            return sum;
        }

        /// <summary>
        /// An empty vector gives 0 / 0, which is NaN.
        /// </summary>
        public double Mean() => Sum() / m_data.Length;

        public bool IsApproximatelyEqualTo(Vector other, double tolerance = 1e-10)
        {
            // A null vector or one of a different size is never equal.
            if (other == null || other.Count != Count)
            {
                return false;
            }

            for (int i = 0; i < m_data.Length; i++)
            {
                // The tolerance is relative for values above 1 and absolute below 1. Comparing 1e6
                // with 1e6 + 0.001 at 1e-10 allows a difference of 1e-4, so it fails. Comparing
                // 1e-12 with 2e-12 gives a difference of 1e-12, within the 1e-10 allowance, so it
                // passes.
                double scale = Math.Max(1.0, Math.Max(Math.Abs(m_data[i]), Math.Abs(other.m_data[i])));
                // Writing the test as a negated ≤ makes any comparison involving NaN fail, so a
                // NaN on either side yields false.
                if (!(Math.Abs(m_data[i] - other.m_data[i]) <= tolerance * scale))
                {
                    return false;
                }
            }

            return true;
        }

        private static void CheckSameCount(Vector left, Vector right)
        {
            if (left.Count != right.Count)
            {
                throw new ArgumentException($"The vectors differ in length ({left.Count} and {right.Count})");
            }
        }

        /// <summary>
        /// Both helpers fill a fresh result and leave their operands unchanged.
        /// </summary>
        private static Vector Combine(Vector left, Vector right, Func<double, double, double> operation)
        {
            CheckSameCount(left, right);
            var result = new Vector(left.Count);
            for (int i = 0; i < left.Count; i++)
            {
                result.m_data[i] = operation(left.m_data[i], right.m_data[i]);
            }

            return result;
        }

        private static Vector Map(Vector vector, Func<double, double> operation)
        {
            var result = new Vector(vector.Count);
            for (int i = 0; i < vector.Count; i++)
            {
                result.m_data[i] = operation(vector.m_data[i]);
            }

            return result;
        }

        public static Vector operator +(Vector left, Vector right) => Combine(left, right, (a, b) => a + b);

        public static Vector operator -(Vector left, Vector right) => Combine(left, right, (a, b) => a - b);

        public static Vector operator -(Vector vector) => Map(vector, a => -a);

        public static Vector operator +(Vector vector, double value) => Map(vector, a => a + value);

        public static Vector operator -(Vector vector, double value) => Map(vector, a => a - value);

        public static Vector operator -(double value, Vector vector) => Map(vector, a => value - a);

        public static Vector operator *(Vector vector, double factor) => Map(vector, a => a * factor);

        public static Vector operator *(double factor, Vector vector) => Map(vector, a => a * factor);

        /// <summary>
        /// Division by zero follows double rules and gives infinity or NaN rather than throwing.
        /// </summary>
        public static Vector operator /(Vector vector, double divisor) => Map(vector, a => a / divisor);

        /// <summary>
        /// Divides element by element.
        /// </summary>
        public static Vector operator /(Vector left, Vector right) => Combine(left, right, (a, b) => a / b);

        /// <summary>
        /// Divides value by each element, so 1.0 / v gives the reciprocals.
        /// </summary>
        public static Vector operator /(double value, Vector vector) => Map(vector, a => value / a);

        /// <summary>
        /// Uses exact equality, so a value that differs only by rounding is not found and the
        /// result is −1.
        /// </summary>
        public int IndexOf(double item) => Array.IndexOf(m_data, item);

        public bool Contains(double item) => IndexOf(item) >= 0;

        public void CopyTo(double[] array, int arrayIndex) => m_data.CopyTo(array, arrayIndex);

        public IEnumerator<double> GetEnumerator() => ((IEnumerable<double>)m_data).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// These members would change the length, so they are reachable only through the interface
        /// and always throw.
        /// </summary>
        void ICollection<double>.Add(double item) => throw new NotSupportedException("A vector has a fixed length");

        void ICollection<double>.Clear() => throw new NotSupportedException("A vector has a fixed length");

        bool ICollection<double>.Remove(double item) => throw new NotSupportedException("A vector has a fixed length");

        void IList<double>.Insert(int index, double item) => throw new NotSupportedException("A vector has a fixed length");

        void IList<double>.RemoveAt(int index) => throw new NotSupportedException("A vector has a fixed length");

        /// <summary>
        /// Each element is formatted with double.ToString, so the decimal separator follows the
        /// current culture.
        /// </summary>
        public override string ToString() => "[" + string.Join(", ", m_data) + "]";
    }
}
