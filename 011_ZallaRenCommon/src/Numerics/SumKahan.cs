using System.Runtime.CompilerServices;

namespace ZallaRen.Common.Numerics;

/// <summary>
/// A "Kahan-style" summation accumulator of double-precision floating-point values.
/// </summary>
/// <remarks>
/// Kahan summation is a compensated summation algorithm that significantly reduces the
/// numerical error in the total obtained by adding a sequence of finite-precision
/// floating-point numbers, compared to the obvious approach.
/// <para>
/// This is an example of using compensated summation to improve the accuracy of
/// summation of multiple floating-point values by keeping track in the accumulator of
/// the residual of the rounding during additions. This can result in accuracy
/// considerably higher than the standard floating-point accuracy.
/// </para>
/// </remarks>
public struct SumKahan : IEquatable<SumKahan>
{
    /// <summary>
    /// Running total as last rounded. Sum returns it, and it is the only field used for equality
    /// and hashing.
    /// </summary>
    private double m_sum;
    /// <summary>
    /// Excess the last addition put into the stored total beyond the corrected value. It is
    /// subtracted from the next value, so it shows in Sum only once a later Add takes it in.
    /// </summary>
    private double m_diff;

    /// <summary>
    /// Initializes an instance of <see cref="SumKahan"/> with the given initial sum.
    /// </summary>
    /// <param name="sum">The initial sum.</param>
    public SumKahan(double sum)
    {
        m_sum = sum;
        // A new accumulator starts with no pending correction.
        m_diff = 0.0;
    }

    /// <summary>
    /// Gets the sum.
    /// </summary>
    /// <value>
    /// The sum.
    /// </value>
    public readonly double Sum => m_sum;

    /// <summary>
    /// Adds the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void Add(double value)
    {
        // Keep these steps in this order and do not simplify them. (total - m_sum) - corrected is
        // zero in exact arithmetic, so only the rounding error survives in it. Example: with a sum
        // of 1e16, adding 1.0 rounds the total to 1e16 and sets m_diff to -1; adding 1.0 again
        // gives corrected = 2 and an exact total of 1e16 + 2.
        double corrected = value - m_diff;
        double total = m_sum + corrected;
        m_diff = (total - m_sum) - corrected;
        m_sum = total;
    }

    /// <summary>
    /// Indicates whether this instance and a specified object are equal.
    /// </summary>
    /// <param name="other">Another object to compare to.</param>
    /// <returns>
    ///     <c>true</c> if other and this instance are the same type and
    /// represent the same value; otherwise, <c>false</c>.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(SumKahan other)
    {
        // Only the sums are compared, and only approximately. A pending correction in m_diff does
        // not affect equality.
        return NumericalUtilities.AreValuesApproximatelyEqual(m_sum, other.m_sum);
    }

    /// <summary>
    /// Compares two values for equality.
    /// </summary>
    /// <param name="left">The left-hand side of the expression.</param>
    /// <param name="right">The right-hand side of the expression.</param>
    /// <returns>
    /// The result of the equality operator.
    /// </returns>
    public static bool operator ==(SumKahan left, SumKahan right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Compares this instance to a specified object and returns
    /// a value indicating whether they are equal.
    /// </summary>
    /// <param name="obj">Another object to compare to.</param>
    /// <returns>
    /// <c>true</c> if <paramref name="obj"/> and this instance are the same type and
    /// represent the same value; otherwise, <c>false</c>.
    /// </returns>
    public override readonly bool Equals(object obj)
    {
        return obj is SumKahan && Equals((SumKahan)obj);
    }

    /// <summary>
    /// Gets the hash code for this instance.
    /// </summary>
    /// <returns>
    /// The hash code for this instance.
    /// </returns>
    public override readonly int GetHashCode()
    {
        return m_sum.GetHashCode();
    }

    /// <summary>
    /// Compares two values for inequality.
    /// </summary>
    /// <param name="left">The left-hand side of the expression.</param>
    /// <param name="right">The right-hand side of the expression.</param>
    /// <returns>
    /// The result of the inequality operator.
    /// </returns>
    public static bool operator !=(SumKahan left, SumKahan right)
    {
        return !left.Equals(right);
    }
}
