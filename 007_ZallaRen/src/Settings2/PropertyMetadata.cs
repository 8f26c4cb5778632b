using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ZallaRen.Collections;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// One [Setting] property of a settings type. Stored values are kept in the form a source
	/// gives them (a registry string, an int); Convert makes them the property's type, and
	/// TryConvertBack makes a value the type that is stored. A getter-only IDictionary&lt;K, V&gt;,
	/// IList&lt;T&gt; or ICollection&lt;T&gt; is a collection changed in place (CollectionType), stored
	/// as the text of its items (a dictionary: each key followed by its value); its default, if
	/// any, is what a missing key of the dictionary reads as.
	/// </summary>
	public sealed class PropertyMetadata : IPropertyMetadata
	{
		private static readonly Common.IConverter ItemConverter = new Common.Converter(Common.Logging.NullLogger.Instance);

		public PropertyMetadata(PropertyInfo property, SettingAttribute attribute)
			: this(NameOf(property), property.PropertyType, property.DeclaringType!, attribute.HasDefaultValue ? attribute.DefaultValue : null,
				attribute.UseDefault, property.SetMethod == null)
		{
		}

		public PropertyMetadata(string name, Type propertyType, Type targetType, object? defaultValue, bool useDefault, bool isReadOnly)
		{
			Name = name;
			PropertyType = propertyType;
			TargetType = targetType;
			UseDefault = useDefault;
			IsReadOnly = isReadOnly;
			CollectionType = !isReadOnly || !propertyType.IsGenericType ? null : propertyType.GetGenericTypeDefinition() switch
			{
				var t when t == typeof(IDictionary<,>) => typeof(ObservableDictionary<,>).MakeGenericType(propertyType.GetGenericArguments()),
				var t when t == typeof(IList<>) || t == typeof(ICollection<>) => typeof(ObservableCollection<>).MakeGenericType(propertyType.GetGenericArguments()),
				_ => null,
			};
			DefaultValue = defaultValue == null
				? propertyType.IsValueType ? Activator.CreateInstance(propertyType)! : null!
				: CollectionType != null ? defaultValue : Convert(defaultValue);
		}

		public string Name { get; }
		public object DefaultValue { get; }
		public Type PropertyType { get; }

		/// <summary>
		/// The collection that a getter-only collection setting is kept in; null for other settings.
		/// </summary>
		public Type? CollectionType { get; }

		/// <summary>
		/// The settings type that declares the property.
		/// </summary>
		public Type TargetType { get; }

		public bool IsLocalOnly => false;
		public bool IsReadOnly { get; }
		public bool IsDictionary => typeof(IDictionary).IsAssignableFrom(PropertyType);
		public bool IsImmutableMap => PropertyType.IsGenericType && PropertyType.GetGenericTypeDefinition() == typeof(IImmutableMap<,>);
		public bool UseDefault { get; }
		public bool IsContentReadOnly => IsReadOnly;
		public bool IsEnumerable => PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(PropertyType);

		/// <summary>
		/// The same property with another default, for a registration that overrides it.
		/// </summary>
		public PropertyMetadata WithDefault(object? defaultValue) => new PropertyMetadata(Name, PropertyType, TargetType, defaultValue, UseDefault, IsReadOnly);

		public object Convert(object value)
		{
			if (CollectionType != null && !CollectionType.IsInstanceOfType(value))
				return Fill(Activator.CreateInstance(CollectionType, DefaultValue == null || !typeof(IDictionary).IsAssignableFrom(CollectionType) ? Array.Empty<object>() : new[] { Item(1, DefaultValue) })!, value);
			if (value == null || PropertyType.IsInstanceOfType(value))
				return value!;

			var type = Nullable.GetUnderlyingType(PropertyType) ?? PropertyType;
			if (type.IsEnum)
				return value is string text ? Enum.Parse(type, text, true) : Enum.ToObject(type, value);
			if (type == typeof(bool) && value is int number)
				return number != 0;
			if (type == typeof(string[]) && value is string joined)
				return joined.Split('\n');
			if (value is string s && type != typeof(string) && !typeof(IConvertible).IsAssignableFrom(type))
				return Common.Converter.GetConverter(type)!.ConvertFromInvariantString(s)!;
			if (type == typeof(string) && value is not IConvertible)
				return Common.Converter.GetConverter(value.GetType())!.ConvertToInvariantString(value)!;
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Gives the value in the property's type; false when it cannot be read as that type.
		/// </summary>
		public bool TryConvertBack(object value, out object convertedValue)
		{
			try
			{
				convertedValue = Convert(value);
				return true;
			}
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is OverflowException || ex is NotSupportedException)
			{
				convertedValue = null!;
				return false;
			}
		}

		/// <summary>
		/// Replaces the items of a collection of CollectionType with those of a stored value (none
		/// when nothing is stored), and tells the collection's listeners.
		/// </summary>
		public object Fill(object collection, object? value)
		{
			var items = value == null ? new List<object?>() : Items((IEnumerable)value).ToList();
			if (collection is IDictionary dictionary)
			{
				dictionary.Clear();
				for (var i = 0; i + 1 < items.Count; i += 2)
					dictionary[Item(0, items[i])!] = Item(1, items[i + 1]);
				// Its listeners are told once, as a list's are by its own Clear and Add.
				((dynamic)dictionary).Refilled();
			}
			else
			{
				((IList)collection).Clear();
				items.ForEach(item => ((IList)collection).Add(Item(0, item)));
			}
			return collection;
		}

		/// <summary>
		/// A collection as the text that a source stores: its items, or each key followed by its value.
		/// </summary>
		public static string[] ToStoredItems(IEnumerable collection) => Items(collection).Select(i => (string)ItemConverter.ChangeType(typeof(string), i)!).ToArray();

		private static IEnumerable<object?> Items(IEnumerable collection)
			=> collection is IDictionary dictionary ? dictionary.Keys.Cast<object>().SelectMany(k => new[] { k, dictionary[k] }) : collection.Cast<object?>();

		private object? Item(int argument, object? value)
		{
			var type = PropertyType.GetGenericArguments()[argument];
			return value == null || type.IsInstanceOfType(value) ? value : ItemConverter.ChangeType(type, value);
		}

		/// <summary>
		/// An explicit interface implementation is named by its last part, as [CallerMemberName] gives it.
		/// </summary>
		private static string NameOf(PropertyInfo property) => property.Name.Split('.').Last();
	}
}
