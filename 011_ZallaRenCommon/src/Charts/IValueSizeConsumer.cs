using System;
namespace ZallaRen.Common.Charts;
/// <summary>
/// Contract for receiving values back from an IValueSizeProvider; the update replaces observations
/// wholesale rather than merging.
/// </summary>
public interface IValueSizeConsumer<TValue>
where TValue : struct, IEquatable<TValue>, IComparable<TValue>
{
  /// <summary>
  /// Updates all observation values in the consumer to
  /// match the provider 1-1 (all versions loose their observations)
  /// </summary>
  void UpdateValues( IValueSizeProvider<TValue> provider );
}
