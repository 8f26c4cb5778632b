using System;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// State of a view (its [Setting] properties) that the container builds with its own settings
	/// source: loaded when it is made (loadImmediately) or else in the background, and written
	/// back each time a setting changes. A failed save is logged and reported to the error sink.
	/// </summary>
	public abstract class AutoSaveSettingsViewModel : ZallaRen.WpfClient.Settings.SettingsViewModel
	{
		private readonly IErrorSink m_errorSink;

		protected AutoSaveSettingsViewModel(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource, bool loadImmediately = false)
			: base(logger, metadata, settingsSource, !loadImmediately)
		{
			m_errorSink = errorSink;
		}

		/// <summary>
		/// A change of one setting saves them all; the notice after a load (no name) saves nothing.
		/// </summary>
		protected override void OnPropertyChanged(string name)
		{
			base.OnPropertyChanged(name);
			if (!string.IsNullOrEmpty(name))
				Save();
		}

		private async void Save()
		{
			try
			{
				await SaveCore().ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				Logger.LogError(ex, $"Saving {GetType().Name} failed.");
				m_errorSink.ReportError(ex);
			}
		}
	}
}
