/*
 * Report browser state kept through the auto-saving settings base: each property goes through
 * GetValue and SetValue, and its Setting attribute sets the default, 300 for the splitter and true
 * for the browse pane.
 */
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.ReportBrowser
{
	public class ReportBrowserSettings : AutoSaveSettingsViewModel, IReportBrowserState
	{
		public ReportBrowserSettings(ILogger logger, ZallaRen.Common.IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource) : base(logger, errorSink, metadata, settingsSource, true)
		{
		}

		[Setting(300)]
		public double SplitterPosition
		{
			get => (double)GetValue();
			set => SetValue(value);
		}

		[Setting(true)]
		public bool IsBrowseExpanded
        {
			get => (bool)GetValue();
			set => SetValue(value);
		}
	}
}
