namespace ZallaRen.Common.Collections;

/// <summary>
/// Interface used for identifying a parent for a given type.
/// </summary>
public interface IReadOnlyChild<out TParent>
where TParent : class
{
  /// <summary>
  /// Gets reference to typed parent.
  /// </summary>
  TParent? Parent { get; }
}
