/*
 * Describes a binary search tree that also serves as an immutable key-value map. Its re-declared
 * Left, Right and update and search members narrow inherited results so callers get this interface
 * back rather than the base types.
 */
using System;

namespace ZallaRen.Collections
{
    /// <summary>
    /// TKey must implement IComparable&lt;TKey&gt;, which supplies the key ordering the search tree
    /// relies on.
    /// </summary>
    public interface IImmutableSearchTree<TKey, TValue> : IBinaryTree<TValue>, IImmutableMap<TKey, TValue>
        where TKey : IComparable<TKey>
    {
        TKey Key { get; }
        new IImmutableSearchTree<TKey, TValue> Left { get; }
        new IImmutableSearchTree<TKey, TValue> Right { get; }

        new IImmutableSearchTree<TKey, TValue> Add(TKey key, TValue value);
        new IImmutableSearchTree<TKey, TValue> Remove(TKey key);
        new IImmutableSearchTree<TKey, TValue> RemoveIfExists(TKey key);
        new IImmutableSearchTree<TKey, TValue> AddOrReplace(TKey key, TValue value);
        new IImmutableSearchTree<TKey, TValue> Search(TKey key);
    }
}
