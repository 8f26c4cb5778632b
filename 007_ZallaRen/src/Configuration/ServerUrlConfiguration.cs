/*
 * Reads server-provided settings and exposes them through several configuration interfaces. Each
 * stored member is tagged with a Setting attribute and fetches its value through GetValue from the
 * base SettingsViewModel. Most members are explicit interface implementations, so callers reach
 * them only through the matching interface. Some members are derived instead of stored: enabled
 * flags test strings for content, and image sizes scale from one width. Load refreshes the values
 * through the base class.
 */
using ZallaRen.Communication;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.LinkedIn;
using ZallaRen.Logging;
using ZallaRen.Providers.CyveLia;
using ZallaRen.Settings2;
using System;
using System.Threading.Tasks;

namespace ZallaRen.Configuration {
	public sealed class ServerUrlConfiguration : SettingsViewModel,
		IServerUrlConfiguration, Twitter.ITwitterConfiguration,
		LinkedIn.ILinkedInConfiguration, IDataComplianceConfiguration,
		ISearchCodeSamplesConfiguration, ICyveLiaConfiguration, IHelpMenus,
		IStartPageHelpItems {

		public ServerUrlConfiguration(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource, IForeground foreground)
			: base(logger, metadata, settingsSource, foreground) { }

		[Setting("")]
		public string TwitterToken => (string)GetValue();

		[Setting(140)]
		public int TwitterMessageLength => (int)GetValue();

		[Setting(506)]
		public int TwitterImageWidth => (int)GetValue();

		/// <summary>
		/// Load only forwards to the base LoadCore, passing DownloadIfOlder as the cache
		/// preference.
		/// </summary>
		public Task Load() => LoadCore(CachePreference.DownloadIfOlder);

		/// <summary>
		/// The template holds three positional placeholders, so whoever formats it must supply
		/// three arguments in that order.
		/// </summary>
		[Setting("http://www.help-portal.example/webhelp/{0}/?version={1}&topic={2}")]
		string IServerUrlConfiguration.HelpBaseUrl => (string)GetValue();

		[Setting("http://www.help-portal.example/")]
		string IServerUrlConfiguration.HomepageUrl => (string)GetValue();

		[Setting("http://www.help-portal.example/webhelp/support")]
		string IServerUrlConfiguration.SupportUrl => (string)GetValue();

		[Setting("https://www.help-portal.example/go/userprivacy")]
		string IServerUrlConfiguration.PolicyUrl => (string)GetValue();

		[Setting("https://www.help-portal.example/go/trialagreement")]
		string IServerUrlConfiguration.TrialAgreementUrl => (string)GetValue();

		/// <summary>
		/// True only when TwitterToken is neither null nor empty.
		/// </summary>
		bool Twitter.ITwitterConfiguration.IsEnabled => !String.IsNullOrEmpty(TwitterToken);

		int Twitter.ITwitterConfiguration.SmallImageWidth => TwitterImageWidth;

		/// <summary>
		/// Integer division: a width of 506 gives small 506x253 and large 1012x506, while an odd
		/// 507 gives height 253.
		/// </summary>
		int Twitter.ITwitterConfiguration.SmallImageHeight => TwitterImageWidth / 2;

		int Twitter.ITwitterConfiguration.LargeImageWidth => TwitterImageWidth * 2;

		int Twitter.ITwitterConfiguration.LargeImageHeight => TwitterImageWidth;

		[Setting(null)]
		string Twitter.ITwitterConfiguration.TwitterRevokeUrl => (string)GetValue();

		/// <summary>
		/// The cast is required because LinkedInRevokeUrl is an explicit implementation and cannot
		/// be reached through this directly.
		/// </summary>
		bool LinkedIn.ILinkedInConfiguration.IsEnabled => !String.IsNullOrEmpty(((LinkedIn.ILinkedInConfiguration)this).LinkedInRevokeUrl);

		[Setting(null)]
		string LinkedIn.ILinkedInConfiguration.LinkedInRevokeUrl => (string)GetValue();

		[Setting(1300)]
		int LinkedIn.ILinkedInConfiguration.MaxCharacterCount => (int)GetValue();

		[Setting(false)]
		bool IDataComplianceConfiguration.EnableDataComplianceDialog {
			get {
				// Any exception, including a failed cast of a missing value to bool, yields false.
				try {
					return (bool)GetValue();
				} catch (Exception) {
					// Fail gracefully. The server might not actually have the setting.
					return false;
				}
			}
		}

		[Setting(null)]
		string ISearchCodeSamplesConfiguration.WebApiServerUrl => (string)GetValue();

		[Setting(null)]
		string ICyveLiaConfiguration.CyveLiaApiUrl => (string)GetValue();

		[Setting(null)]
		string ICyveLiaConfiguration.CyveLiaRevokeUrl => (string)GetValue();

		[Setting(null)]
		public HelpMenuItem[] HelpMenuItems => (HelpMenuItem[])GetValue();

		[Setting(null)]
		public HelpMenuItem[] StartPageItems => (HelpMenuItem[])GetValue();

	}
}
