using System;

namespace ZallaRen.Common.Numerics
{
    /// <summary>
    /// Represents a running sum using the Kahan sum algorithm.
    /// </summary>
    public struct SumKahan : IEquatable<SumKahan>
    {
        private double m_sum;
        /// <summary>
        /// The rounding error carried to the next Add. Sum does not include it.
        /// </summary>
        private double m_diff;

        /// <summary>
        /// Initializes a new instance of the <see cref="SumKahan"/> struct with the given initial sum.
        /// </summary>
        /// <param name="sum">The initial sum value.</param>
        public SumKahan(double sum)
        {
            m_sum = sum;
            // A new total starts with no carried error.
            m_diff = 0.0;
        }

        /// <summary>
        /// Gets the running sum.
        /// </summary>
        public readonly double Sum => m_sum;

        /// <summary>
        /// Adds the specified value to the running sum.
        /// </summary>
        /// <param name="value">The value to need to add.</param>
        public void Add(double value)
        {
            // Subtracting the previous step's error puts the lost low-order part back into this
            // addition.
            double num = value - m_diff;
            double num2 = m_sum + num;
            // (num2 - m_sum) is the part of num that actually landed in the sum, so this is the
            // rounding error of this step. It must run before m_sum is overwritten. Example: with
            // m_sum = 1e16 and value = 1, num2 stays 1e16 and m_diff becomes -1. A second Add(1)
            // then adds 2, giving an exact 1e16 + 2.
            m_diff = num2 - m_sum - num;
            m_sum = num2;
        }

        /// <inheritdoc/>
        public readonly bool Equals(SumKahan other)
        {
            // Only the sums are compared. The carried error is ignored.
            return NumericalUtilities.AreValuesApproximatelyEqual(m_sum, other.m_sum);
        }

        /// <summary>
        /// Determines whether the current object is equal to another object.
        /// </summary>
        /// <param name="left">The first object to compare.</param>
        /// <param name="right">The second object to compare.</param>
        /// <returns>True if the two are equal.</returns>
        public static bool operator ==(SumKahan left, SumKahan right)
        {
            return left.Equals(right);
        }

        /// <inheritdoc/>
        public override readonly bool Equals(object? obj)
        {
            if (obj is SumKahan other)
            {
                return Equals(other);
            }
            return false;
        }

        /// <inheritdoc/>
        public override readonly int GetHashCode()
        {
            return m_sum.GetHashCode();
        }

        /// <summary>
        /// Determines whether the current object is not equal to another object.
        /// </summary>
        /// <param name="left">The first object to compare.</param>
        /// <param name="right">The second object to compare.</param>
        /// <returns>False if the two are the same.</returns>
        public static bool operator !=(SumKahan left, SumKahan right)
        {
            return !left.Equals(right);
        }
    }
}
