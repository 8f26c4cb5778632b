/*
 * Collects, by reflection, the properties of a settings type that carry SettingAttribute, keyed by
 * property name, and caches one instance per type for the life of the process. WithDefaults
 * derives a new, uncached instance whose properties carry registration-specific defaults, leaving
 * the cached one unchanged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// The [Setting] properties of a settings type, its interfaces' explicit implementations too.
	/// </summary>
	public sealed class SettingsMetadata : ISettingsMetadata
	{
		private static readonly ConcurrentDictionary<Type, SettingsMetadata> Cache = new ConcurrentDictionary<Type, SettingsMetadata>();
		private readonly Dictionary<string, PropertyMetadata> m_properties;

		public SettingsMetadata(Type settingsType)
			: this(settingsType
				.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.Select(p => (Property: p, Attribute: p.GetCustomAttribute<SettingAttribute>(true)))
				.Where(p => p.Attribute != null)
				.Select(p => new PropertyMetadata(p.Property, p.Attribute!)))
		{
		}

		private SettingsMetadata(IEnumerable<PropertyMetadata> properties)
		{
			m_properties = new Dictionary<string, PropertyMetadata>();
			foreach (var property in properties)
				m_properties.TryAdd(property.Name, property);
		}

		/// <summary>
		/// Under a race the metadata may be built twice, but only one instance is stored and every
		/// caller gets that one.
		/// </summary>
		public static SettingsMetadata For(Type settingsType) => Cache.GetOrAdd(settingsType, t => new SettingsMetadata(t));

		public IReadOnlyCollection<PropertyMetadata> Properties => m_properties.Values;

		public bool TryGetValue(string name, [NotNullWhen(true)] out PropertyMetadata value) => m_properties.TryGetValue(name, out value!);

		/// <summary>
		/// The same properties with the defaults that a registration gives; names it has no
		/// property for are ignored.
		/// </summary>
		public SettingsMetadata WithDefaults(IDictionary<string, object>? defaults)
		{
			if (defaults == null || defaults.Count == 0)
				return this;
			// For example, defaults {"Width": 10} change only the property named Width; every
			// other property is reused as it is.
			return new SettingsMetadata(m_properties.Values.Select(p => defaults.TryGetValue(p.Name, out var value) ? p.WithDefault(value) : p));
		}
	}
}
