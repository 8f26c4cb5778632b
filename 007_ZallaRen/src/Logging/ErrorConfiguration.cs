/*
 * Keeps the error and logging switches and a contact address as stored settings. Each is read and
 * written through the SettingsBase value store, and the Setting attribute gives its default.
 */
using ZallaRen.Settings2;

namespace ZallaRen.Logging
{
	/// <summary>
	/// The stored error and logging settings.
	/// </summary>
	public sealed class ErrorConfiguration : SettingsBase, IErrorConfiguration, IErrorSettings
	{
		[Setting(false)]
		public bool ApplicationLogging
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		[Setting(false)]
		public bool IsSqlProviderLogConsoleEnabled
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		[Setting("")]
		public string ContactEmail
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		/// <summary>
		/// Read-only from code: with no setter, its value can only come from the stored settings,
		/// false by default.
		/// </summary>
		[Setting(false)]
		public bool FormsWebBrowserFallbackMode => GetValue<bool>();
	}
}
