using System;
using System.Collections.Generic;
namespace ZallaRen.Common.Charts;

/// <summary>
/// Provides an x/y set of connected points, available for a given unit and decorator.
/// </summary>
public interface IValueSizeProvider<TValue>
where TValue : struct, IEquatable<TValue>, IComparable<TValue>
{
  /// <summary>
  /// Gets the set of X/Y values, part of provided unit and decorator.
  /// </summary>
  IEnumerable<ValueSize<TValue>> GetValues( CoordinateCalculator<TValue> coordinateCalculator,
                                            IValueSizeConsumer<TValue> consumer );
}
