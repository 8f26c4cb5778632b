using ZallaRen.Common.Numerics;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Contains extension methods for <see cref="DataRange{T}"/>.
/// </summary>
public static class DataRangeExtensions
{
    /// <summary>
    /// Converts a <see cref="DataRange{Int32}"/> to a <see cref="DataRange{Double}"/>.
    /// </summary>
    /// <param name="value">Range to convert.</param>
    /// <returns>The converted range.</returns>
    public static DataRange<double> ToDouble(this DataRange<int> value)
    {
        // A range without data maps to the default range; its bounds are not converted.
        if (!value.HasData)
            return default;
        return new DataRange<double>(value.Minimum, value.Maximum);
    }

    /// <summary>
    /// Checks if a value is contained within a data range taking into account
    /// floating point equality.
    /// </summary>
    /// <param name="range">Range to check.</param>
    /// <param name="value">Value to verify against the range.</param>
    /// <returns>True if <paramref name="value"/> is contained withing the specified range; otherwise, false.</returns>
    public static bool ContainsApproximately(this DataRange<double> range, double value)
    {
        // A value strictly inside is accepted at once. Otherwise only a value approximately equal
        // to either bound counts, so both ends are inclusive within tolerance.
        if (range.Minimum < value && value < range.Maximum)
            return true;
        return NumericalUtilities.AreValuesApproximatelyEqual(range.Minimum, value) ||
            NumericalUtilities.AreValuesApproximatelyEqual(range.Maximum, value);
    }
}
