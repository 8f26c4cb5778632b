using System;
using System.Threading.Tasks;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Settings
{
	/// <summary>
	/// State of a view or a configuration (its [Setting] properties) that the container builds with
	/// its own settings source. With fireAndForget the values are loaded in the background (a failed
	/// load is logged), else before the constructor returns; with a foreground, nothing is loaded
	/// until LoadCore is called and the change notices are raised on the foreground. SaveCore writes
	/// the values back.
	/// </summary>
	public abstract class SettingsViewModel : SettingsInstanceBase
	{
		private readonly IForeground? m_foreground;

		protected SettingsViewModel(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource, bool fireAndForget)
			: base(metadata, settingsSource, !fireAndForget)
		{
			Logger = logger;
			if (fireAndForget)
				LoadCore().IgnoreExceptions(logger);
		}

		protected SettingsViewModel(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource, IForeground foreground)
			: base(metadata, settingsSource, false)
		{
			Logger = logger;
			m_foreground = foreground ?? throw new ArgumentNullException(nameof(foreground));
		}

		protected ILogger Logger { get; }

		protected Task LoadCore() => LoadCore(CachePreference.DownloadIfExpired);

		protected override void OnPropertyChanged(string name)
		{
			if (m_foreground != null && !m_foreground.CheckAccess())
				m_foreground.BeginInvoke(new Action<string>(base.OnPropertyChanged), ForegroundPriority.Normal, name);
			else
				base.OnPropertyChanged(name);
		}
	}
}
