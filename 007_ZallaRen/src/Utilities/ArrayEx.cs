using System;

namespace ZallaRen.Utilities
{
  /// <summary>
  /// Extensions to the <see cref="Array"/> class.
  /// </summary>
  public static class ArrayEx
  {
    /// <summary>
    /// Repeats the specified value multiple times.
    /// </summary>
    /// <typeparam name="T">The type of value to repeat.</typeparam>
    /// <param name="value">The value.</param>
    /// <param name="count">The count.</param>
    /// <returns>The repeated value.</returns>
    public static T[] Repeat<T>(T value, int count)
    {
      // A negative count throws OverflowException when the array is allocated.
      var array = new T[count];
      Fill(array, value);
      return array;
    }

    /// <summary>
    /// Fills the array with a specific value.
    /// </summary>
    /// <typeparam name="T">The type of value to fill the array with.</typeparam>
    /// <param name="array">The array.</param>
    /// <param name="value">The value.</param>
    public static void Fill<T>(T[] array, T value)
    {
      ArgumentNullExceptionEx.ThrowIfNull(array, nameof(array));
      // For reference types every element holds the same instance rather than a copy.
      for (int i = 0; i < array.Length; i++)
      {
        array[i] = value;
      }
    }
  }
}
