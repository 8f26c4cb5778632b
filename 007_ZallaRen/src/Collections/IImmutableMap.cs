using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Collections;

/// <summary>
/// An immutable map interface which also allows multiple threads access to the collection without
/// incurring any blocking and being thread-safe.
/// </summary>
/// <typeparam name="TKey"></typeparam>
/// <typeparam name="TValue"></typeparam>
public interface IImmutableMap<TKey, TValue> where TKey : IComparable<TKey>
{
    #region Public properties/methods

    /// <summary>
    /// Returns true if the specified binding is contained
    /// in the current binding set.
    /// </summary>
    bool ContainsKey(TKey key);

    /// <summary>
    /// Tries to retrieve the value for the specified
    /// key from the map.
    /// </summary>
    bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value);

    /// <summary>
    /// Attempts to lookup the value for the specified key.  If the value cannot
    /// be found it throws an exception.
    /// </summary>
    TValue Lookup(TKey key);

    /// <summary>
    /// Gets the collection of keys found in this map.
    /// </summary>
    IEnumerable<TKey> Keys { get; }

    /// <summary>
    /// Gets the collection of values found in this map.
    /// </summary>
    IEnumerable<TValue> Values { get; }

    /// <summary>
    /// Gets the collection of key value pairs in the map.
    /// </summary>
    IEnumerable<KeyValuePair<TKey, TValue>> Pairs { get; }

    /// <summary>
    /// Adds the specified value to the current map.  Throws an exception if the key
    /// already exists.
    /// </summary>
    IImmutableMap<TKey, TValue> Add(TKey key, TValue value);

    /// <summary>
    /// Removes the value associated with the specified key from the current map.  Throws
    /// an exception if the key could not be found.
    /// </summary>
    IImmutableMap<TKey, TValue> Remove(TKey key);

    /// <summary>
    /// Attempts to remove the specified key from the map. If the value is not found
    /// the current instance is returned, otherwise a new map is returned containing
    /// the changes.
    /// </summary>
    IImmutableMap<TKey, TValue> RemoveIfExists(TKey key);

    /// <summary>
    /// Sets a value in the current map.  If the value does not already exist a new value is
    /// added to the map.  If the value already exists it is replaced with the new value.
    /// </summary>
    IImmutableMap<TKey, TValue> AddOrReplace(TKey key, TValue value);

    #endregion
}
