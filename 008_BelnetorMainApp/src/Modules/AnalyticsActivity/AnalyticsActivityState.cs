/*
 * Holds the analytics activity tab's layout state, a browse width and a tab index, as settings
 * read and written through the base class, which is told to load them during construction.
 */
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
	public sealed class AnalyticsActivityState : AutoSaveSettingsViewModel, IActivityTabControlState
	{
		public AnalyticsActivityState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
			: base(logger, errorSink, metadata, settingsSource, loadImmediately: true)
		{ }

		/// <summary>
		/// The default is written as a double literal because the getter unboxes to double, and
		/// unboxing a boxed int that way would throw.
		/// </summary>
		[Setting(550d)]
		public double BrowseWidth
		{
			get { return (double)GetValue(); }
			set { SetValue(value); }
		}

		[Setting(0)]
		public int TabIndex
		{
			get { return (int)GetValue(); }
			set { SetValue(value); }
		}
	}
}
