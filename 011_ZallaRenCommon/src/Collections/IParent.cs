using System.Collections.ObjectModel;
namespace ZallaRen.Common.Collections;

/// <summary>
/// Interface used to identify a parent for a given type.
/// </summary>
public interface IParent<TChild>
{
  /// <summary>
  /// Gets collection of child objects.
  /// </summary>
  ObservableCollection<TChild> Channels { get; }
}
