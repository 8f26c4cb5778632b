using System.Collections.Generic;
using System.Collections.Specialized;

namespace ZallaRen.Collections
{
	/// <summary>
	/// A dictionary that tells of each change made through its IDictionary&lt;TKey, TValue&gt;
	/// (as a reset: a dictionary has no positions); the non-generic IDictionary changes it without
	/// telling, until <see cref="Refilled"/> tells of all such changes at once. Made with a value
	/// for missing keys, it gives that value for a key that it lacks.
	/// </summary>
	public sealed class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IDictionary<TKey, TValue>, INotifyCollectionChanged
		where TKey : notnull
	{
		private readonly (bool Has, TValue Value) m_missing;

		public ObservableDictionary()
		{
		}

		public ObservableDictionary(TValue missing) => m_missing = (true, missing);

		public event NotifyCollectionChangedEventHandler? CollectionChanged;

		public new TValue this[TKey key]
		{
			get => m_missing.Has && !ContainsKey(key) ? m_missing.Value : base[key];
			set
			{
				base[key] = value;
				OnChanged();
			}
		}

		public new void Add(TKey key, TValue value)
		{
			base.Add(key, value);
			OnChanged();
		}

		public new bool Remove(TKey key) => base.Remove(key) && OnChanged();

		public new void Clear()
		{
			base.Clear();
			OnChanged();
		}

		public void Refilled() => OnChanged();

		void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

		bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
			=> TryGetValue(item.Key, out var value) && EqualityComparer<TValue>.Default.Equals(value, item.Value) && Remove(item.Key);

		private bool OnChanged()
		{
			CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			return true;
		}
	}
}
