using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Utilities;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// Settings values as the values of one registry key, one value per setting. Numbers other than
	/// int and long, and other types, are stored as invariant text; a collection as the text of its
	/// items (a multi-string value). With removeIfDefault a value
	/// equal to its default is removed rather than written.
	/// </summary>
	public sealed class RegistrySettingsSource : ISettingsSource
	{
		private readonly IRegistryAccessor m_accessor;
		private readonly string m_keyName;
		private readonly bool m_removeIfDefault;

		public RegistrySettingsSource(IRegistryAccessor accessor, string keyName, bool removeIfDefault, bool isReadOnly)
		{
			m_accessor = accessor;
			m_keyName = keyName;
			m_removeIfDefault = removeIfDefault;
			IsReadOnly = isReadOnly;
		}

		public bool IsReadOnly { get; }

		public Task<PropertyData> Load(IReadOnlyCollection<PropertyMetadata> properties, PropertyData propertyData, SettingsSourceContext context)
		{
			using (var key = m_accessor.OpenSubkey(m_keyName))
			{
				if (key != null)
				{
					var names = new HashSet<string>(key.ValueNames, StringComparer.OrdinalIgnoreCase);
					foreach (var property in properties.Where(p => names.Contains(p.Name)))
					{
						var value = key.GetValue(property.Name);
						if (value != null)
							propertyData = propertyData.WithValue(property.Name, value, IsReadOnly);
					}
				}
			}

			return Task.FromResult(propertyData);
		}

		public Task<PropertyData> Save(IReadOnlyCollection<PropertyMetadata> properties, PropertyData propertyData, SettingsSourceContext context)
		{
			if (IsReadOnly)
				throw new InvalidOperationException($"The registry key {m_accessor.Name}\\{m_keyName} is read-only.");

			using (var key = m_accessor.CreateSubkey(m_keyName))
			{
				foreach (var property in properties)
				{
					if (!propertyData.Values.TryGetValue(property.Name, out var value) || value == null
						|| (m_removeIfDefault && property.TryConvertBack(value, out var converted) && Equals(converted, property.DefaultValue)))
					{
						key.DeleteValue(property.Name);
						continue;
					}

					key.SetValue(property.Name, ToRegistryValue(value));
				}
			}

			return Task.FromResult(propertyData);
		}

		private static object ToRegistryValue(object value)
		{
			return value switch
			{
				string or int or long or byte[] or string[] => value,
				IEnumerable items => PropertyMetadata.ToStoredItems(items),
				bool flag => flag ? 1 : 0,
				Enum => value.ToString()!,
				IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
				_ => Common.Converter.GetConverter(value.GetType())!.ConvertToInvariantString(value)!
			};
		}
	}
}
