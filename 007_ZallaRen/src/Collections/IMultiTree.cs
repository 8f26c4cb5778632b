using System.Collections.Generic;

namespace ZallaRen.Collections;

/// <summary>
/// An immutable tree type which allows multiple children per node.
/// </summary>
/// <typeparam name="T">The type of items contained in the tree structure.</typeparam>
public interface IMultiTree<T>
{
    #region Public properties / methods

    /// <summary>
    /// Gets the value contained at the top of the tree.
    /// </summary>
    T Value { get; }

    /// <summary>
    /// Flattens all of the values contained within this tree and returns them in the
    /// collection.
    /// </summary>    
    IEnumerable<T> Values { get; }

    /// <summary>
    /// Gets the collection of children which exist below the 
    /// current value in this tree.
    /// </summary>
    IReadOnlyCollection<IMultiTree<T>> Children { get; }

    /// <summary>
    /// Returns a value indicating whether or not the specified value is contained anywhere
    /// within the current tree.
    /// </summary>    
    bool Contains(T value);


    /// <summary>Returns the descendant node of this tree that contains the specified value.</summary>    
    IMultiTree<T> Find(T value);

    /// <summary>Returns the parent node of the descendant that contains the specified value.</summary>    
    IMultiTree<T> FindParent(T value);

    /// <summary>
    /// Inserts a value into the tree using the specified target as the starting point for
    /// insertion.
    /// </summary>    
    IMultiTree<T> InsertBefore(T target, T value);

    /// <summary>
    /// Adds multiple values into the tree by calling the insert after method for
    /// each item until all items are added.
    /// </summary>    
    IMultiTree<T> AddAfter(T target, IEnumerable<T> values);

    /// <summary>
    /// Inserts a value into the tree after the specified target node.
    /// </summary>    
    IMultiTree<T> InsertAfter(T target, T value);

    /// <summary>
    /// Removes all of the children from the specified target.
    /// </summary>    
    IMultiTree<T> Remove(T target);

    /// <summary>Prunes a specific branch from the tree.</summary>    
    IMultiTree<T> Prune(T target);

    /// <summary>
    /// Replaces values contained in the tree using the specified replacement dictionary.
    /// </summary>    
    IMultiTree<T> Replace(IDictionary<T, T> replacements);

    /// <summary>
    /// Moves a value within the tree.
    /// </summary>    
    IMultiTree<T> Move(T parent, T target, T source, bool before);

    #endregion
}
