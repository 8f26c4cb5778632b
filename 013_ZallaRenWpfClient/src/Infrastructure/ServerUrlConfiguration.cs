/*
 * Exposes server addresses and integration limits as settings that one object serves to several
 * configuration interfaces: help and homepage URLs, Twitter, LinkedIn, data compliance, the
 * code-sample web API, CyveLia and help menus. Most members are explicit implementations, so each
 * consumer sees only its own interface's members. Each stored member is a getter that calls the
 * base class's GetValue and sits under a Setting attribute carrying a literal initial value. Some
 * members are derived rather than stored: the enabled flags come from whether a token or revoke
 * URL is set, and all four Twitter image sizes come from one width.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Communication.LinkedIn;
using ZallaRen.Communication.Twitter;
using ZallaRen.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.Analyses;
using ZallaRen.Providers.CyveLia;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Settings;

namespace ZallaRen.WpfClient.Infrastructure
{
	public sealed class ServerUrlConfiguration : SettingsViewModel, IServerUrlConfiguration, 
		ZallaRen.Communication.Twitter.ITwitterConfiguration, 
		ZallaRen.Communication.LinkedIn.ILinkedInConfiguration, 
		ZallaRen.Communication.IDataComplianceConfiguration, 
		ZallaRen.Communication.ISearchCodeSamplesConfiguration,
		ICyveLiaConfiguration,
        IHelpMenus,
        INotifyPropertyChanged,
        IStartPageHelpItems
	{
		public ServerUrlConfiguration(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource, IForeground foreground)
			: base(logger, metadata, settingsSource, foreground)
		{
		}

		/// <summary>
		/// Passes the DownloadIfOlder cache preference to the base class's LoadCore and returns its
		/// task, so callers can await loading before reading values.
		/// </summary>
		public Task Load()
		{
			return LoadCore(CachePreference.DownloadIfOlder);
		}

		/// <summary>
		/// The value is a composite format string with three placeholders, so callers must supply a
		/// path segment, a version and a topic, in that order.
		/// </summary>
		[Setting("http://www.vendor.example/webhelp/{0}/?version={1}&topic={2}")]
		string IServerUrlConfiguration.HelpBaseUrl => (string)GetValue();

		[Setting("http://www.vendor.example/")]
		string IServerUrlConfiguration.HomepageUrl => (string)GetValue();

		[Setting("http://www.vendor.example/webhelp/support")]

		string IServerUrlConfiguration.SupportUrl => (string)GetValue();

		[Setting("https://www.vendor.example/go/userprivacy")]
		string IServerUrlConfiguration.PolicyUrl => (string)GetValue();

		[Setting("https://www.vendor.example/go/trialagreement")]
		string IServerUrlConfiguration.TrialAgreementUrl => (string)GetValue();

		/// <summary>
		/// Twitter counts as enabled only when the token is non-empty; with the empty-string
		/// default it stays disabled until a stored token is loaded.
		/// </summary>
		bool ZallaRen.Communication.Twitter.ITwitterConfiguration.IsEnabled => !string.IsNullOrEmpty(TwitterToken);
		[Setting("")]
		public string TwitterToken => (string)GetValue();

		[Setting(140)]
		public int TwitterMessageLength => (int)GetValue();

		[Setting(506)]
		public int TwitterImageWidth => (int)GetValue();

		/// <summary>
		/// All sizes derive from TwitterImageWidth; with the default of 506, the small image is 506
		/// by 253 and the large one is 1012 by 506.
		/// </summary>
		int ZallaRen.Communication.Twitter.ITwitterConfiguration.SmallImageWidth => TwitterImageWidth;

		int ZallaRen.Communication.Twitter.ITwitterConfiguration.SmallImageHeight => TwitterImageWidth / 2;

		int ZallaRen.Communication.Twitter.ITwitterConfiguration.LargeImageHeight => TwitterImageWidth;

		[Setting(null)]
		string ZallaRen.Communication.Twitter.ITwitterConfiguration.TwitterRevokeUrl => (string)GetValue();

		int ZallaRen.Communication.Twitter.ITwitterConfiguration.LargeImageWidth => TwitterImageWidth * 2;

		/// <summary>
		/// The cast is needed because LinkedInRevokeUrl is an explicit member; with its null
		/// default, LinkedIn is reported as disabled.
		/// </summary>
		bool ZallaRen.Communication.LinkedIn.ILinkedInConfiguration.IsEnabled => !string.IsNullOrEmpty(((ILinkedInConfiguration)this).LinkedInRevokeUrl);

		[Setting(null)]
		string ZallaRen.Communication.LinkedIn.ILinkedInConfiguration.LinkedInRevokeUrl => (string)GetValue();

		[Setting(1300)]
		int ILinkedInConfiguration.LinkedInMaxCharacterCount => (int)GetValue();

		[Setting(false)]
		bool IDataComplianceConfiguration.EnableDataComplianceDialog
		{
			get
			{
				// Any failure from GetValue or from the unboxing cast, such as a stored value that
				// is not a bool, is swallowed, so the dialog stays off.
				try
				{
					return (bool)GetValue();
				}
				catch
				{
					return false;
				}
			}
		}

		/// <summary>
		/// The web API that writes search code samples: the data server's stand-in on this machine
		/// (stubs/DataServer, started as the README says); a stored value, once Load has read it,
		/// names another. No trailing slash: the request's path is appended.
		/// </summary>
		[Setting("http://127.0.0.1:5080")]
		string ISearchCodeSamplesConfiguration.WebApiServerUrl => (string)GetValue();

		[Setting(null)]
		string ICyveLiaConfiguration.CyveLiaApiUrl => (string)GetValue();

		[Setting(null)]
		string ICyveLiaConfiguration.CyveLiaRevokeUrl => (string)GetValue();

		[Setting(5)]
		int ICyveLiaConfiguration.CyveLiaMaxSimultaneousRequests => (int)GetValue();

		[Setting(200)]
		int ICyveLiaConfiguration.CyveLiaMaxRequestsInUrl => (int)GetValue();

        /// <summary>
        /// Both menu arrays default to null, so a reader must cope with a null array.
        /// </summary>
        [Setting(null)]
        public HelpMenuItem[] HelpMenuItems => (HelpMenuItem[])GetValue();

        [Setting(null)]
        public HelpMenuItem[] StartPageItems => (HelpMenuItem[])GetValue();
    }
}
