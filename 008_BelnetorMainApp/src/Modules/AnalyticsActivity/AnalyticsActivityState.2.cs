/*
 * Keeps the analytics activity tab's persisted layout state: a browse panel width and a selected
 * tab index, read and written through the inherited settings GetValue and SetValue, with defaults
 * from the Setting attributes.
 */
using ZallaRen.Common.Logging;
using ZallaRen.Common;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
	public sealed class AnalyticsActivityState : AutoSaveSettingsViewModel, IActivityTabControlState
	{
		public AnalyticsActivityState(ILogger logger,
									IErrorSink errorSink,
									ISettingsMetadata metadata,
									ISettingsSource settingsSource)
			: base(logger, errorSink, metadata, settingsSource, true)
		{
		}

		/// <summary>
		/// Keep this default a double literal, matching the getter's cast to double.
		/// </summary>
		[Setting(350.0)]
		public double BrowseWidth
		{
			get => (double)GetValue();
			set => SetValue(value);
		}

		/// <summary>
		/// Keep this default an int literal, matching the getter's cast to int.
		/// </summary>
		[Setting(0)]
		public int TabIndex
		{
			get => (int)GetValue();
			set => SetValue(value);
		}
	}
}
