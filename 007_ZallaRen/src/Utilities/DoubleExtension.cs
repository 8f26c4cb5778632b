namespace ZallaRen.Utilities
{
  /// <summary>
  /// Provides extension methods for <see cref="double"/> types.
  /// </summary>
  public static class DoubleExtension
  {
    /// <summary>
    /// Determines whether two given doubles are equal.
    /// </summary>
    /// <param name="first">The first double.</param>
    /// <param name="second">The second double.</param>
    /// <returns>True if the doubles are equal; otherwise false.</returns>
    public static bool IsEqualValue(this double first, double second)
    {
      // Unlike ==, NaN equals NaN here. 0.0 and -0.0 are still equal, and no tolerance is applied.
      return first == second || (double.IsNaN(first) && double.IsNaN(second));
    }
  }
}
