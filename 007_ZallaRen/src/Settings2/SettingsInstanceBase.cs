using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Collections;
using ZallaRen.Communication;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// Settings that an object reads from and writes to one source itself, for the settings that
	/// the container builds (rather than the settings repository): the values are loaded when the
	/// object is made (loadImmediately) or by LoadCore, and SaveCore writes them back, one save at
	/// a time. A collection setting is one collection on each read, which a load fills again on
	/// the loading thread, telling the collection's listeners; a change of it in place is a change
	/// of the setting.
	/// </summary>
	public abstract class SettingsInstanceBase : INotifyPropertyChanged
	{
		private readonly ISettingsSource m_settingsSource;
		private PropertyData m_data = PropertyData.Empty;
		private readonly Dictionary<string, object> m_collections = new();
		private readonly SemaphoreSlim m_saving = new(1, 1);
		private bool m_loading;

		protected SettingsInstanceBase(ISettingsMetadata metadata, ISettingsSource settingsSource, bool loadImmediately)
		{
			Metadata = metadata;
			m_settingsSource = settingsSource;
			if (loadImmediately)
				LoadCore(CachePreference.DownloadIfExpired).GetAwaiter().GetResult();
		}

		public event PropertyChangedEventHandler? PropertyChanged;

		protected ISettingsMetadata Metadata { get; }

		/// <summary>
		/// Whether the stored values have been loaded.
		/// </summary>
		protected bool IsLoaded { get; private set; }

		protected async Task LoadCore(CachePreference cachePreference)
		{
			// The collections are filled again on the thread that asked for the load, where their
			// listeners run.
			var listeners = SynchronizationContext.Current == null ? TaskScheduler.Current : TaskScheduler.FromCurrentSynchronizationContext();
			var context = new SettingsSourceContext(GetType(), null, cachePreference);
			m_data = await m_settingsSource.Load(Metadata.Properties, PropertyData.Empty, context).ConfigureAwait(false);
			if (m_collections.Count > 0)
				await listeners;
			lock (m_collections)
			{
				m_loading = true;
				foreach (var (name, collection) in m_collections)
				{
					Metadata.TryGetValue(name, out var property);
					m_data = m_data.WithValue(name, property.Fill(collection, m_data.Values.TryGetValue(name, out var stored) ? stored : null), false);
				}
				m_loading = false;
			}
			IsLoaded = true;
			OnPropertyChanged(string.Empty);
		}

		protected async Task SaveCore()
		{
			if (m_settingsSource.IsReadOnly)
				return;
			var context = new SettingsSourceContext(GetType(), null, CachePreference.AvoidCache);
			await m_saving.WaitAsync().ConfigureAwait(false);
			try
			{
				await m_settingsSource.Save(Metadata.Properties, m_data, context).ConfigureAwait(false);
			}
			finally
			{
				m_saving.Release();
			}
		}

		/// <summary>
		/// A value that the source fixes wins; without a stored value the default applies.
		/// </summary>
		protected dynamic GetValue([CallerMemberName] string name = null!)
		{
			if (!Metadata.TryGetValue(name, out var property))
				throw new ArgumentException($"{GetType().Name} has no setting {name}.", nameof(name));
			if (m_data.ReadOnlyValues.TryGetValue(name, out var fixedValue) && property.TryConvertBack(fixedValue, out var converted))
				return converted;
			if (property.CollectionType != null)
				lock (m_collections)
					return m_collections.TryGetValue(name, out var collection) ? collection : Watch(name, property.Convert(m_data.Values.TryGetValue(name, out var stored) ? stored : null!));
			if (!m_data.Values.TryGetValue(name, out var value))
				return property.DefaultValue;
			return property.TryConvertBack(value, out converted) ? converted : property.DefaultValue;
		}

		protected T GetValue<T>([CallerMemberName] string name = null!) => (T)GetValue(name);

		protected void SetValue<T>(T value, [CallerMemberName] string name = null!)
		{
			if (Equals(GetValue(name), value))
				return;
			m_data = value == null
				? new PropertyData(m_data.Values.RemoveIfExists(name), m_data.ReadOnlyValues)
				: m_data.WithValue(name, value, false);
			OnPropertyChanged(name);
		}

		private object Watch(string name, object collection)
		{
			m_collections[name] = collection;
			m_data = m_data.WithValue(name, collection, false);
			((INotifyCollectionChanged)collection).CollectionChanged += (_, _) =>
			{
				if (!m_loading)
					OnPropertyChanged(name);
			};
			return collection;
		}

		protected virtual void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

		/// <summary>
		/// Runs the action each time the named setting changes.
		/// </summary>
		public void Observe(string propertyName, Action action)
		{
			PropertyChanged += (_, e) =>
			{
				if (e.PropertyName == propertyName)
					action();
			};
		}
	}
}
