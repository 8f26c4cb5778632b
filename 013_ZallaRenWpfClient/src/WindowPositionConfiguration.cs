using System.Windows;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient
{
	/// <summary>
	/// Stored position and size of a window; a width of zero means it has not been stored yet.
	/// The names are the setting names, for default overrides at registration.
	/// </summary>
	public class WindowPositionConfiguration : SettingsBase, IWindowPositionConfiguration
	{
		public const string TopName = nameof(Top);
		public const string LeftName = nameof(Left);
		public const string HeightName = nameof(Height);
		public const string WidthName = nameof(Width);

		[Setting]
		public double Top
		{
			get => GetValue<double>();
			set => SetValue(value);
		}

		[Setting]
		public double Left
		{
			get => GetValue<double>();
			set => SetValue(value);
		}

		[Setting]
		public double Height
		{
			get => GetValue<double>();
			set => SetValue(value);
		}

		[Setting]
		public double Width
		{
			get => GetValue<double>();
			set => SetValue(value);
		}
	}

	public class WindowPositionAndStateConfiguration : WindowPositionConfiguration, IWindowPositionAndStateConfiguration
	{
		[Setting]
		public WindowState WindowState
		{
			get => GetValue<WindowState>();
			set => SetValue(value);
		}
	}
}
