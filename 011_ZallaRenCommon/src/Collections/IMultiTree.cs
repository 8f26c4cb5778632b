using System.Collections.Generic;

namespace ZallaRen.Common.Collections;

/// <summary>
/// A tree whose nodes hold values of T. The mutating members return this, so calls can be chained.
/// </summary>
public interface IMultiTree<T>
{
  /// <summary>
  /// Gets value on tree node.
  /// </summary>
  T? Value { get; }

  /// <summary>
  /// Gets enumerable of all values in hierarchy, cloned and sorted by original order.
  /// NOTE: Values can be duplicated if a value is inserted in more than one place.
  /// </summary>
  IEnumerable<T> Values { get; }

  /// <summary>
  /// Gets tree node's child collection (could be tree node, list or extended).
  /// </summary>
  IReadOnlyCollection<IMultiTree<T>> Children { get; }

  /// <summary>
  /// Recursively checks if a given value exists in this tree.
  /// </summary>
  bool Contains( T value );

  /// <summary>
  /// Recursively checks if a given value exists in this tree and provides its match as the function result.
  /// </summary>
  IMultiTree<T>? Find( T value );

  /// <summary>
  /// Recursively checks if a given value's parent exists in this tree and provides its match as the function result.
  /// </summary>
  IMultiTree<T>? FindParent( T value );

  /// <summary>
  /// Inserts a referenced node value before target, returns this.
  /// </summary>
  IMultiTree<T> InsertBefore( T target, T value );

  /// <summary>
  /// Appends multiple new nodes after the referenced node, returns this.
  /// </summary>
  IMultiTree<T> AddAfter( T target, IEnumerable<T> values );

  /// <summary>
  /// Inserts a node value after the referenced node, returns this.
  /// </summary>
  IMultiTree<T> InsertAfter( T target, T value );

  /// <summary>
  /// Removes node at referenced node if found, returns this.
  /// </summary>
  IMultiTree<T> Remove( T target );

  /// <summary>
  /// Removes node and childen at referenced node if found, returns this.
  /// </summary>
  IMultiTree<T> Prune( T target );

  /// <summary>
  /// Replaces multiple values in tree, according to the supplied replacement dictionary, returns this.
  /// </summary>
  IMultiTree<T> Replace( IDictionary<T, T> replacements );

  /// <summary>
  /// Moves the given node to id before, after or into the target node.
  /// Self relative values (0, -1, and - (last index), eg before: 0, after: -1) will fail if
  /// the values are part of source target, or not found.
  /// </summary>
  IMultiTree<T> Move( T parent, T target, T source, bool before );
}
