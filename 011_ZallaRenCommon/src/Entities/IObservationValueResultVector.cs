using System;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Common.Entities;

/// <summary>
/// A window onto a backing vector. Valid indices of the backing vector run from StartIndex to
/// StartIndex + Count - 1.
/// </summary>
public interface IObservationValueResultVector : IObservationValueVector
{
  /// <summary>
  /// Gets the index in the result vector's backing vector that this sub-vector starts at.
  /// </summary>
  int StartIndex { get; }

  /// <summary>
  /// Gets the number of values in the vector.
  /// </summary>
  int Count { get; }

  /// <summary>
  /// Attempts to get the observation values as a span.
  /// </summary>
  /// <param name="span">The observation values. Empty if not available as a span.</param>
  /// <returns><see langword="true"/> if the values are available as a span; otherwise, <see langword="false"/>.</returns>
  bool TryGetSpan( out ReadOnlySpan<ObservationValue> span );
}
