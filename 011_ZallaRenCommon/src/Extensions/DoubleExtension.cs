using ZallaRen.Common.Numerics;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Contains extension methods for <see cref="double"/>.
/// </summary>
public static class DoubleExtension
{
    /// <summary>
    /// This method is different to <see cref="Object.Equals(Object, Object)"/> since it treats
    /// NaN values as equal.
    /// </summary>
    /// <param name="first">First value to be compared.</param>
    /// <param name="second">Second value to be compared.</param>
    public static bool IsEqualValue(this double first, double second) =>
        first == second || (double.IsNaN(first) && double.IsNaN(second));

    /// <summary>
    /// Checks to see if the value is invalid and returns zero if it is;
    /// otherwise it returns the value.
    /// </summary>
    /// <param name="value">Value to be checked.</param>
    /// <returns>Zero if the value is not a valid number, otherwise the value.</returns>
    /// <remarks>Use <see cref="double.IsInfinity(double)"/> and <see cref="double.IsNaN(double)"/> to test for invalid divisions.</remarks>
    public static double ValueOrZero(this double value) =>
        double.IsInfinity(value) || double.IsNaN(value) ? 0d : value;
}
