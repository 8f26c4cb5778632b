using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Utilities
{
  /// <summary>
  /// Extensions for arrays of any rank, such as the ones that COM and Excel hand over.
  /// </summary>
  public static class ArrayExtensions
  {
    /// <summary>
    /// Gives the elements of an array of any rank in row-major order, each cast to T; an element
    /// of another type throws InvalidCastException when it is reached.
    /// </summary>
    public static IEnumerable<T> FlattenArray<T>(this Array array)
    {
      ArgumentNullExceptionEx.ThrowIfNull(array, nameof(array));
      return array.Cast<T>();
    }
  }
}
