using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.ChartSize
{
	/// <summary>
	/// The application's chart size that the main menus show: whether charts take a fixed size, and
	/// that size in its unit. Saved on each change; each Setting attribute gives the default used
	/// while nothing is stored.
	/// </summary>
	public sealed class ChartSizeState : AutoSaveSettingsViewModel, IChartSizeState
	{
		public ChartSizeState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
			: base(logger, errorSink, metadata, settingsSource, true)
		{
		}

		[Setting(false)]
		public bool IsFixedSize { get => (bool)GetValue(); set => SetValue(value); }

		[Setting(800.0)]
		public double RealWidth { get => (double)GetValue(); set => SetValue(value); }

		[Setting(600.0)]
		public double RealHeight { get => (double)GetValue(); set => SetValue(value); }

		[Setting(ChartSizeUnit.Pixel)]
		public ChartSizeUnit SelectedUnit { get => (ChartSizeUnit)GetValue(); set => SetValue(value); }
	}
}
