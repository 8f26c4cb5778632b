/*
 * Gives a writable view over a parent dictionary without changing the parent. New or overwritten
 * entries go into an inner dictionary, and removed parent keys are recorded in a hidden set.
 * Lookups check inner, then hidden, then parent, so an inner entry shadows the parent entry with
 * the same key. Enumeration, Keys, Values, CopyTo and Count combine visible parent entries with
 * the inner entries, parent entries first. The optional comparer governs the inner dictionary and
 * the hidden set; the parent keeps its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.DynamicText {

public class NestedDictionary<TKey, TValue> : IDictionary<TKey, TValue> {

	public NestedDictionary(IDictionary<TKey, TValue> parent, IEqualityComparer<TKey> comparer = null) {
		this.m_parent = parent ?? throw new ArgumentNullException(nameof(parent));
		this.m_hidden = new HashSet<TKey>(comparer);
		this.m_inner = new Dictionary<TKey, TValue>(comparer);
	}

	/// <summary>
	/// Inner is checked before hidden because Add does not clear a hidden mark, so a key re-added
	/// after Remove must still be found.
	/// </summary>
	public bool ContainsKey(TKey key) {
		if (this.m_inner.ContainsKey(key))
			return true;

		if (this.m_hidden.Contains(key))
			return false;

		return this.m_parent.ContainsKey(key);
	}

	public void Add(TKey key, TValue value) {
		if (this.ContainsKey(key))
			throw new ArgumentException("Key already exists.");

		this.m_inner.Add(key, value);
	}

	/// <summary>
	/// Returns true whenever the parent holds the key, even if that key was already hidden; the
	/// parent itself is left unchanged.
	/// </summary>
	public bool Remove(TKey key) {
		bool foundInInner = this.m_inner.Remove(key);

		if (this.m_parent.ContainsKey(key)) {
			this.m_hidden.Add(key);
			return true;
		}

		return foundInInner;
	}

	public bool TryGetValue(TKey key, out TValue value) {
		if (this.m_inner.TryGetValue(key, out value))
			return true;

		if (this.m_hidden.Contains(key)) {
			value = default;
			return false;
		}

		return this.m_parent.TryGetValue(key, out value);
	}

	public TValue this[TKey key] {
		get => this.m_inner.TryGetValue(key, out var value)
			? value
			: this.m_hidden.Contains(key)
				? throw new KeyNotFoundException("Key does not exist in dictionary.")
				: this.m_parent[key];

		// Unhiding matters: after Remove("a") followed by this["a"] = 1, the key must be visible
		// again through the inner entry.
		set {
			this.m_inner[key] = value;
			this.m_hidden.Remove(key);
		}
	}

	/// <summary>
	/// Builds a read-only snapshot, so later changes to the view do not appear in it.
	/// </summary>
	public ICollection<TKey> Keys => this.m_parent.Keys
		.Where(key => !this.m_hidden.Contains(key) && !this.m_inner.ContainsKey(key))
		.Concat(this.m_inner.Keys)
		.ToList().AsReadOnly();

	public ICollection<TValue> Values => this.m_parent
		.Where(p => !this.m_hidden.Contains(p.Key) && !this.m_inner.ContainsKey(p.Key))
		.Select(p => p.Value)
		.Concat(this.m_inner.Values)
		.ToList()
		.AsReadOnly();

	public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
		foreach (var pair in this.m_parent) {
			if (!this.m_hidden.Contains(pair.Key) && !this.m_inner.ContainsKey(pair.Key))
				yield return pair;
		}
		foreach (var pair in this.m_inner)
			yield return pair;
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return this.GetEnumerator();
	}

	public void Add(KeyValuePair<TKey, TValue> item) {
		this.Add(item.Key, item.Value);
	}

	/// <summary>
	/// Hides every parent key instead of clearing the parent, so the parent keeps its entries.
	/// </summary>
	public void Clear() {
		this.m_inner.Clear();
		foreach (var key in this.m_parent.Keys)
			this.m_hidden.Add(key);
	}

	public bool Contains(KeyValuePair<TKey, TValue> item) {
		return this.m_inner.Contains(item)
			|| (!this.m_hidden.Contains(item.Key) && !this.m_inner.ContainsKey(item.Key) && this.m_parent.Contains(item));
	}

	public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
		foreach (var pair in this.m_parent) {
			if (!this.m_hidden.Contains(pair.Key) && !this.m_inner.ContainsKey(pair.Key)) {
				array[arrayIndex] = pair;
				arrayIndex++;
			}
		}
		this.m_inner.CopyTo(array, arrayIndex);
	}

	/// <summary>
	/// Hiding the key keeps the parent's value from reappearing once the inner pair is removed.
	/// </summary>
	public bool Remove(KeyValuePair<TKey, TValue> item) {
		if (this.Contains(item)) {
			this.m_inner.Remove(item);
			this.m_hidden.Add(item.Key);
			return true;
		}

		return false;
	}

	/// <summary>
	/// This operation is potentially slow, it iterates over the parent dictionary elements.
	/// </summary>
	public int Count => this.m_inner.Count + this.m_parent.Count(p => !this.m_hidden.Contains(p.Key) && !this.m_inner.ContainsKey(p.Key));

	public bool IsReadOnly => false;

	/// <summary>
	/// Read-only fallback source; it is only ever queried.
	/// </summary>
	private readonly IDictionary<TKey, TValue> m_parent;
	private readonly IDictionary<TKey, TValue> m_inner;
	/// <summary>
	/// Parent keys treated as absent, set by Remove and Clear and cleared per key by the indexer
	/// setter.
	/// </summary>
	private readonly HashSet<TKey> m_hidden;
}
}
