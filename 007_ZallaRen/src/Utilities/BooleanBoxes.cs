using System;

namespace ZallaRen.Utilities
{
  /// <summary>
  /// Efficient Boolean to object conversions from a struct to an existing object.
  /// References to the objects are returned without allocation.
  /// </summary>
  public static class BooleanBoxes
  {
    /// <summary>
    /// Each value is boxed once. Callers can get the same reference through Box without a new
    /// allocation.
    /// </summary>
    public static readonly object TrueBox = true;
    public static readonly object FalseBox = false;

    public static object Box(bool value)
    {
      return value ? TrueBox : FalseBox;
    }
  }
}
