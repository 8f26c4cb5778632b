/*
 * Maps pairs of requested type and name to registrations, each holding the concrete settings
 * class, its ordered sources and its metadata. Loading resolves the key directly or through a type
 * mapping, passes a PropertyData through each source in turn, then creates the settings object and
 * initialises it with the merged values. Saving passes the object's values through the writable
 * sources, reloads the stored result and calls the matching subscribers with it. One lock guards
 * registrations, mappings and subscriptions, and source and subscriber calls run outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ZallaRen.Collections;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Services.Events;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// Typed settings by interface and name: a registration names the class that implements the
	/// interface and the sources its values come from, in the order they apply (a later source's
	/// value replaces an earlier one's). Saving writes to the sources that can store, then tells
	/// the subscribers of the saved type.
	/// </summary>
	public sealed class SettingsRepository : ISettingsRepository
	{
		private readonly object m_lock = new object();
		/// <summary>
		/// Keyed by the requested type (TFrom) and the name, where an unnamed registration uses the
		/// empty string.
		/// </summary>
		private readonly Dictionary<(Type Type, string Name), Registration> m_registrations = new();
		/// <summary>
		/// Maps a requested type and name to the concrete class whose registration serves it.
		/// </summary>
		private readonly Dictionary<(Type Type, string Name), Type> m_typeMappings = new();
		private readonly List<Subscription> m_subscriptions = new();
		private readonly ILogger m_logger;

		public SettingsRepository(IResolver resolver, ILogger logger)
		{
			Resolver = resolver;
			m_logger = logger;
		}

		public IResolver Resolver { get; }

		public Task<T> Load<T>(string name, LoadOptions loadOptions, CachePreference cachePreference)
		{
			return LoadCore<T>(Find(typeof(T), name), loadOptions, cachePreference);
		}

		public Task<T>[] LoadAll<T>() => LoadAll<T>(LoadOptions.None);

		public Task<T>[] LoadAll<T>(LoadOptions loadOptions)
		{
			Registration[] registrations;
			lock (m_lock)
				registrations = m_registrations.Values.Where(r => typeof(T).IsAssignableFrom(r.SettingsType)).ToArray();
			return registrations.Select(r => LoadCore<T>(r, loadOptions, CachePreference.DownloadIfExpired)).ToArray();
		}

		public Task<T> Save<T>(T settings) => Save(settings, SaveOptions.None);

		public Task<T> Save<T>(T settings, SaveOptions saveOptions) => Save(settings, null!, saveOptions);

		public async Task<T> Save<T>(T settings, string name, SaveOptions saveOptions)
		{
			// The object must implement ISettings. Its own RegistrationName picks the registration
			// unless a name is passed.
			var current = settings as ISettings ?? throw new ArgumentException($"{typeof(T)} is no settings object.", nameof(settings));
			var registration = Find(typeof(T), name ?? current.RegistrationName);
			var context = new SettingsSourceContext(registration.SettingsType, registration.Name, CachePreference.AvoidCache);

			var data = new PropertyData(current.Values, current.ReadOnlyValues);
			// Each writable source receives the data returned by the previous one. Read-only
			// sources are skipped.
			foreach (var source in registration.Sources.Where(s => !s.IsReadOnly))
				data = await source.Save(registration.Metadata.Properties, data, context).ConfigureAwait(false);

			// The result is read back through all sources instead of returning the object passed
			// in, so the caller and subscribers see the merged stored values, including any a
			// read-only source overrides.
			var saved = await LoadCore<T>(registration, LoadOptions.None, CachePreference.DownloadIfExpired).ConfigureAwait(false);
			await Notify(registration, saved!).ConfigureAwait(false);
			return saved;
		}

		public void Subscribe<T>(Func<Func<T>, Task> action, ThreadingMethod threadingMethod, bool weakReference)
		{
			lock (m_lock)
				m_subscriptions.Add(new Subscription(typeof(T), action, threadingMethod, weakReference));
		}

		public void RegisterSetting<TFrom, TTo>(string name, ISettingsSource[] sourceConfiguration, IDictionary<string, object> defaultOverrides)
			where TTo : TFrom, ISettings
		{
			var registration = new Registration(typeof(TTo), name ?? string.Empty, sourceConfiguration ?? Array.Empty<ISettingsSource>(),
				SettingsMetadata.For(typeof(TTo)).WithDefaults(defaultOverrides));
			lock (m_lock)
			{
				// Registering the same type and name again replaces the earlier registration and
				// mapping.
				m_registrations[(typeof(TFrom), registration.Name)] = registration;
				m_typeMappings[(typeof(TFrom), registration.Name)] = typeof(TTo);
			}
		}

		public void ClearRegistrations<T>()
		{
			lock (m_lock)
			{
				// Only registrations keyed by exactly T are removed and the type mappings stay.
				// The keys are copied first because a dictionary cannot change while it is being
				// enumerated.
				foreach (var key in m_registrations.Keys.Where(k => k.Type == typeof(T)).ToList())
					m_registrations.Remove(key);
			}
		}

		public void AddTypeMapping<TFrom, TTo>() where TTo : TFrom, ISettings => AddTypeMapping<TFrom, TTo>(null!);

		/// <summary>
		/// TFrom is then loaded and saved through the registration of the same name that TTo implements.
		/// </summary>
		public void AddTypeMapping<TFrom, TTo>(string name) where TTo : TFrom, ISettings
		{
			lock (m_lock)
				m_typeMappings[(typeof(TFrom), name ?? string.Empty)] = typeof(TTo);
		}

		private Registration Find(Type type, string? name)
		{
			var key = (type, name ?? string.Empty);
			lock (m_lock)
			{
				if (m_registrations.TryGetValue(key, out var registration))
					return registration;
				// If no registration is keyed by this type, a mapping is followed to any
				// registration of the mapped class with the same name. For example, IFoo mapped to
				// FooSettings finds FooSettings registered under IBar.
				if (m_typeMappings.TryGetValue(key, out var settingsType))
				{
					registration = m_registrations.Values.FirstOrDefault(r => r.SettingsType == settingsType && r.Name == key.Item2);
					if (registration != null)
						return registration;
				}
			}

			throw new InvalidOperationException($"No settings are registered for {type.Name}{(string.IsNullOrEmpty(name) ? string.Empty : $" named '{name}'")}.");
		}

		private async Task<T> LoadCore<T>(Registration registration, LoadOptions loadOptions, CachePreference cachePreference)
		{
			var context = new SettingsSourceContext(registration.SettingsType, registration.Name, cachePreference);
			var data = PropertyData.Empty;
			// This applies only to named registrations. The unnamed registration of the same class
			// is read first, and the named registration's sources then overwrite its values.
			if ((loadOptions & LoadOptions.InheritFromDefault) != 0 && registration.Name.Length > 0)
			{
				Registration? unnamed;
				lock (m_lock)
					unnamed = m_registrations.Values.FirstOrDefault(r => r.SettingsType == registration.SettingsType && r.Name.Length == 0);
				if (unnamed != null)
					data = await LoadData(unnamed, data, context).ConfigureAwait(false);
			}

			data = await LoadData(registration, data, context).ConfigureAwait(false);

			// Passing true allows settings classes with non-public constructors.
			var settings = (ISettings)Activator.CreateInstance(registration.SettingsType, true)!;
			var properties = registration.Metadata.Properties;
			// The flag passed next is true when every source is read-only or every property
			// already has a read-only value. A class with no properties never counts as covered by
			// read-only values.
			var hasAllReadOnlyValues = properties.Count > 0 && properties.All(p => data.ReadOnlyValues.ContainsKey(p.Name));
			settings.Initialize(registration.Metadata, data.Values, data.ReadOnlyValues,
				registration.Sources.All(s => s.IsReadOnly) || hasAllReadOnlyValues, context, hasAllReadOnlyValues, registration.Name);
			return (T)settings;
		}

		private async Task<PropertyData> LoadData(Registration registration, PropertyData data, SettingsSourceContext context)
		{
			foreach (var source in registration.Sources)
			{
				try
				{
					// A failing read-only source is logged and the next source continues from the
					// unchanged data. A failing writable source's exception ends the load.
					data = await source.Load(registration.Metadata.Properties, data, context).ConfigureAwait(false);
				}
				catch (Exception ex) when (source.IsReadOnly)
				{
					// A source that only supplies fixed values may be missing; the others still apply.
					m_logger.LogDebug(ex, $"Settings source {source.GetType().Name} of {registration.SettingsType.Name} not read.");
				}
			}

			return data;
		}

		private async Task Notify(Registration registration, object saved)
		{
			Subscription[] subscriptions;
			lock (m_lock)
			{
				m_subscriptions.RemoveAll(s => !s.IsAlive);
				// IsInstanceOfType makes a subscriber to an interface receive saves of every class
				// that implements it, whatever the registration name.
				subscriptions = m_subscriptions.Where(s => s.SettingsType.IsInstanceOfType(saved)).ToArray();
			}

			foreach (var subscription in subscriptions)
			{
				try
				{
					// Subscribers are awaited one after another. A failure is logged and does not
					// stop the others or the save.
					await subscription.Invoke(saved, Resolver).ConfigureAwait(false);
				}
				catch (Exception ex)
				{
					m_logger.LogError(ex, $"Settings subscriber of {registration.SettingsType.Name} failed.");
				}
			}
		}

		private sealed class Registration
		{
			public Registration(Type settingsType, string name, ISettingsSource[] sources, SettingsMetadata metadata)
			{
				SettingsType = settingsType;
				Name = name;
				Sources = sources;
				Metadata = metadata;
			}

			public Type SettingsType { get; }
			public string Name { get; }
			public ISettingsSource[] Sources { get; }
			public SettingsMetadata Metadata { get; }
		}

		private sealed class Subscription
		{
			private readonly Delegate? m_action;
			private readonly WeakReference? m_target;
			private readonly MethodInfo m_method;
			private readonly ThreadingMethod m_threadingMethod;

			public Subscription(Type settingsType, Delegate action, ThreadingMethod threadingMethod, bool weakReference)
			{
				SettingsType = settingsType;
				m_threadingMethod = threadingMethod;
				m_method = action.Method;
				// A weak reference is used only when asked for and when there is a target. Static
				// methods are always held strongly.
				if (weakReference && action.Target != null)
					m_target = new WeakReference(action.Target);
				else
					m_action = action;
			}

			public Type SettingsType { get; }

			public bool IsAlive => m_action != null || m_target!.IsAlive;

			public Task Invoke(object saved, IResolver resolver)
			{
				// The settings type is known only at run time, so the generic Current is built by
				// reflection. It yields a Func of that type returning the saved object, which is
				// the argument the subscriber's delegate expects.
				var current = typeof(Subscription).GetMethod(nameof(Current), BindingFlags.NonPublic | BindingFlags.Static)!
					.MakeGenericMethod(SettingsType).Invoke(null, new[] { saved });
				Func<Task> call = () =>
				{
					var target = m_target?.Target;
					if (m_action == null && target == null)
						return Task.CompletedTask;
					// Strong delegates are called with DynamicInvoke and weak ones by reflection
					// on the live target. A collected target gives a completed task.
					return (Task)(m_action != null ? m_action.DynamicInvoke(current)! : m_method.Invoke(target, new[] { current })!);
				};

				switch (m_threadingMethod)
				{
					case ThreadingMethod.Foreground:
						// The foreground dispatcher is resolved anew on each invocation instead of
						// being held by the subscription.
						var foreground = resolver.Resolve<IForeground>();
						if (foreground.CheckAccess())
							return call();
						var result = new TaskCompletionSource<Task>();
						foreground.BeginInvoke(new Action(() => result.SetResult(call())), ForegroundPriority.Normal);
						return result.Task.Unwrap();
					case ThreadingMethod.ThreadPool:
						return Task.Run(call);
					default:
						return call();
				}
			}

			private static Func<T> Current<T>(object saved) => () => (T)saved;
		}
	}
}
