using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ZallaRen.Collections;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// One [Setting] property of a settings type. Stored values are kept in the form a source
	/// gives them (a registry string, an int); Convert makes them the property's type, and
	/// TryConvertBack makes a value the type that is stored.
	/// </summary>
	public sealed class PropertyMetadata : IPropertyMetadata
	{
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
			DefaultValue = defaultValue == null
				? propertyType.IsValueType ? Activator.CreateInstance(propertyType)! : null!
				: Convert(defaultValue);
		}

		public string Name { get; }
		public object DefaultValue { get; }
		public Type PropertyType { get; }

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
		/// An explicit interface implementation is named by its last part, as [CallerMemberName] gives it.
		/// </summary>
		private static string NameOf(PropertyInfo property) => property.Name.Split('.').Last();
	}
}
