using System;
using ZallaRen.Communication;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// What a source is asked for: the settings type, the registration's name, and how far a
	/// cached copy of server-stored settings may be used.
	/// </summary>
	public sealed class SettingsSourceContext
	{
		public SettingsSourceContext(Type settingsType, string? name, CachePreference cachePreference)
		{
			SettingsType = settingsType;
			Name = name;
			CachePreference = cachePreference;
		}

		public Type SettingsType { get; }

		public string? Name { get; }

		public CachePreference CachePreference { get; }
	}
}
