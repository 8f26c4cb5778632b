using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ZallaRen.Collections;
using ZallaRen.Common.Collections;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// Base of the typed settings that the settings repository loads: each [Setting] property reads
	/// its value with GetValue and writes it with SetValue. A value that a read-only source fixes
	/// wins; a property without a stored value (or with one that cannot be read, when UseDefault is
	/// set) has its default. A collection setting is one collection on each read; a change of it in
	/// place is a change of the setting.
	/// </summary>
	public abstract class SettingsBase : ISettings, INotifyPropertyChanged
	{
		private ISettingsMetadata? m_metadata;

		protected SettingsBase()
		{
			Values = ReadOnlyValues = OriginalValues = ImmutableSearchTree<string, object>.Empty;
			Context = null!;
			RegistrationName = null!;
		}

		public event PropertyChangedEventHandler? PropertyChanged;

		public IImmutableMap<string, object> Values { get; private set; }

		public IImmutableMap<string, object> ReadOnlyValues { get; private set; }

		public IImmutableMap<string, object> OriginalValues { get; private set; }

		public bool HasAllReadOnlyValues { get; private set; }

		/// <summary>
		/// True when no source that the settings came from can store a change.
		/// </summary>
		public bool IsReadOnly { get; private set; }

		public SettingsSourceContext Context { get; private set; }

		public string RegistrationName { get; private set; }

		protected ISettingsMetadata Metadata => m_metadata ??= SettingsMetadata.For(GetType());

		public void Initialize(ISettingsMetadata metadata, IImmutableMap<string, object> values, IImmutableMap<string, object> readOnlyValues, bool isReadOnly, SettingsSourceContext context, bool hasAllReadOnlyValues, string registrationName)
		{
			m_metadata = metadata;
			Values = OriginalValues = values;
			ReadOnlyValues = readOnlyValues;
			IsReadOnly = isReadOnly;
			Context = context;
			HasAllReadOnlyValues = hasAllReadOnlyValues;
			RegistrationName = registrationName;
		}

		protected dynamic GetValue([CallerMemberName] string name = null!) => GetValueCore(name);

		protected T GetValue<T>([CallerMemberName] string name = null!) => (T)GetValueCore(name)!;

		protected void SetValue<T>(T value, [CallerMemberName] string name = null!)
		{
			if (Equals(GetValueCore(name), value))
				return;
			Values = value == null ? Values.RemoveIfExists(name) : Values.AddOrReplace(name, value);
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		private object? GetValueCore(string name)
		{
			if (!Metadata.TryGetValue(name, out var property))
				throw new ArgumentException($"{GetType().Name} has no setting {name}.", nameof(name));

			if (ReadOnlyValues.TryGetValue(name, out var fixedValue) && property.TryConvertBack(fixedValue, out var converted))
				return converted;
			if (!Values.TryGetValue(name, out var value) && property.CollectionType == null)
				return property.DefaultValue;
			if (property.CollectionType != null && !property.CollectionType.IsInstanceOfType(value))
			{
				Values = Values.AddOrReplace(name, value = property.Convert(value!));
				((INotifyCollectionChanged)value).CollectionChanged += (_, _) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
			}
			if (property.UseDefault)
				return property.TryConvertBack(value, out converted) ? converted : property.DefaultValue;
			return property.Convert(value);
		}
	}
}
