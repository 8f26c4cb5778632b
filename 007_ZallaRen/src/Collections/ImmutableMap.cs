/*
 * Wraps an ImmutableSortedDictionary whose comparer calls the key's own CompareTo, so Keys, Values
 * and Pairs enumerate in that order. Every map starts from Empty, because the only constructor is
 * private, and each change returns a new wrapper around the dictionary's new version.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Collections;

/// <summary>
/// An <see cref="IImmutableMap{TKey, TValue}"/> ordered by key: every change gives a new map and
/// leaves this one as it was.
/// </summary>
public sealed class ImmutableMap<TKey, TValue> : IImmutableMap<TKey, TValue> where TKey : IComparable<TKey>
{
    public static readonly ImmutableMap<TKey, TValue> Empty = new(ImmutableSortedDictionary.Create<TKey, TValue>(Comparer<TKey>.Create((a, b) => a.CompareTo(b))));

    private readonly ImmutableSortedDictionary<TKey, TValue> m_items;

    private ImmutableMap(ImmutableSortedDictionary<TKey, TValue> items)
    {
        m_items = items;
    }

    public bool ContainsKey(TKey key) => m_items.ContainsKey(key);

    public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value) => m_items.TryGetValue(key, out value);

    /// <summary>
    /// Throws KeyNotFoundException for a missing key; TryGetValue is the form that doesn't throw.
    /// </summary>
    public TValue Lookup(TKey key) => m_items[key];

    public IEnumerable<TKey> Keys => m_items.Keys;

    public IEnumerable<TValue> Values => m_items.Values;

    public IEnumerable<KeyValuePair<TKey, TValue>> Pairs => m_items;

    /// <summary>
    /// The sorted dictionary throws ArgumentException when the key is already present with a
    /// different value; use AddOrReplace to overwrite.
    /// </summary>
    public IImmutableMap<TKey, TValue> Add(TKey key, TValue value) => new ImmutableMap<TKey, TValue>(m_items.Add(key, value));

    /// <summary>
    /// Unlike RemoveIfExists, a missing key is an error here rather than giving back an unchanged
    /// map.
    /// </summary>
    public IImmutableMap<TKey, TValue> Remove(TKey key)
        => m_items.ContainsKey(key) ? new ImmutableMap<TKey, TValue>(m_items.Remove(key)) : throw new KeyNotFoundException($"The key '{key}' is not in the map.");

    public IImmutableMap<TKey, TValue> RemoveIfExists(TKey key) => new ImmutableMap<TKey, TValue>(m_items.Remove(key));

    public IImmutableMap<TKey, TValue> AddOrReplace(TKey key, TValue value) => new ImmutableMap<TKey, TValue>(m_items.SetItem(key, value));
}
