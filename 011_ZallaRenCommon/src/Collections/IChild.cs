namespace ZallaRen.Common.Collections;

/// <summary>
/// Interface used for identifying a parent for a given type.
/// </summary>
public interface IChild<TParent>
where TParent : class
{
  /// <summary>
  /// Gets or sets reference to typed parent.
  /// </summary>
  TParent? Parent { get; set; }
}
