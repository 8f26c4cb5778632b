using Prism.Modularity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using ZallaRen.Unity;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Composite;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.CalendarRelease;
using ZallaRen.WpfClient.Modules.DynamicText;
using ZallaRen.WpfClient.Modules.EntityBookmarks;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityFavorites;
using ZallaRen.WpfClient.Modules.EntityHighlighting;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Modules.Newsfeed;
using ZallaRen.WpfClient.Modules.ProfileManagement;
using ZallaRen.WpfClient.Modules.ProgressTracker;
using ZallaRen.WpfClient.Modules.RecentSearches;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Modules.SeriesTableLayout;
using ZallaRen.WpfClient.Modules.SettingsDialog;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Modules.ToastNotifications;
using ZallaRen.WpfClient.Modules.UsageStatistics;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.WpfClient.Modules.MruBrowser;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.ClientCommon
{
	/// <summary>
	/// Bootstrapper of a stand-alone client program (the main application), started by its
	/// <c>ClientApplication</c> with the command line: the client setup of <see cref="ClientBootstrapper"/>
	/// with the registrations of <see cref="CompositeBootstrapper{TApplicationInformation, TApplicationCapabilities, TConfigurator}"/>
	/// under the <see cref="ClientConfigurator"/>, and the modules that the program's own modules
	/// name as dependencies.
	/// </summary>
	public abstract class ClientBootstrapper<TApplicationInformation, TApplicationCapabilities> : ClientBootstrapper, IClientBootstrapper
		where TApplicationInformation : IApplicationInformation
		where TApplicationCapabilities : IApplicationCapabilities
	{
		protected ClientBootstrapper(CommandLineHandler commandLineHandler)
			: base(commandLineHandler)
		{
		}

		/// <summary>
		/// Whether the main view shows the command bar at first.
		/// </summary>
		protected virtual bool DefaultCommandBarVisible => false;

		/// <summary>
		/// The name of the activity that shows the news, if the program has one.
		/// </summary>
		protected virtual string? NewsActivityName => null;

		IUnityContainer IClientBootstrapper.Container => Container!;

		protected override void ConfigureContainer()
		{
			base.ConfigureContainer();

			Container!.RegisterSingleton<IMainViewProperties, MainViewProperties>(new InjectionConstructor(DefaultCommandBarVisible));
			// One set of document factories for the program: the activity modules register theirs,
			// the activities create documents through it.
			Container.RegisterSingleton<DocumentFactoryContainer>();
			Container.RegisterType<IDocumentFactoryContainer, DocumentFactoryContainer>();
			Container.RegisterType<IDocumentFactory, DocumentFactoryContainer>();
			// The documents opened in the background are held for a while by the one keep-alive.
			Container.RegisterSingleton<DocumentKeepAlive>();
			Container.RegisterSingleton<INotificationService, NotificationService>();
			CompositeBootstrapper<TApplicationInformation, TApplicationCapabilities, ClientConfigurator>.ConfigureClientContainer(Container, ConfigureSettings);

			// The recently used and pinned documents: those on this computer in the activity manager's
			// state, those shared by all the user's computers in a file on the server.
			var centralSettingsSource = Container.Resolve<ServerSettingsSource>();
			centralSettingsSource.Configure(CentrallyStoredDocumentSettingsFile);
			Container.RegisterType<ICentrallyStoredDocumentSettings, CentrallyStoredDocumentSettings>(new ContainerControlledLifetimeManager(),
				new PartialInjectionConstructor(SettingsMetadata.For(typeof(CentrallyStoredDocumentSettings)), centralSettingsSource));
			Container.RegisterSingleton<IMruDocumentManager, MruDocumentManager>();

			// The recently used and pinned search filter sets, which the activities' menus show.
			var filterGroupSettingsSource = Container.Resolve<ServerSettingsSource>();
			filterGroupSettingsSource.Configure(SearchFilterGroupSettingsFile);
			Container.RegisterType<ISearchFilterGroupSettings, SearchFilterGroupSettings>(new ContainerControlledLifetimeManager(),
				new PartialInjectionConstructor(SettingsMetadata.For(typeof(SearchFilterGroupSettings)), filterGroupSettingsSource));
			Container.RegisterType<IPinnableMruRepositoryManager, PinnableMruRepositoryManager>(FilterGroupMru, new ContainerControlledLifetimeManager(),
				new PartialInjectionConstructor(new ResolvedParameter<ISearchFilterGroupSettings>()));
			Container.RegisterType<IPinnableMruDocumentManager, PinnableMruDocumentManager>(FilterGroupMru, new ContainerControlledLifetimeManager(),
				new PartialInjectionConstructor(new ResolvedParameter<IPinnableMruRepositoryManager>(FilterGroupMru)));
			SearchFilterModule.RegisterSearchServices(Container);
		}

		/// <summary>
		/// The server file of the documents that the user's programs share (<see cref="ICentrallyStoredDocumentSettings"/>).
		/// </summary>
		private const string CentrallyStoredDocumentSettingsFile = "/private/filestore/documents.config";

		/// <summary>
		/// The server file of the search filter sets (<see cref="ISearchFilterGroupSettings"/>).
		/// </summary>
		private const string SearchFilterGroupSettingsFile = "/private/filestore/filtergroups.config";

		/// <summary>
		/// The name under which the activities resolve the search filter sets' recently used list.
		/// </summary>
		private const string FilterGroupMru = "filtergroupmru";

		protected virtual void ConfigureSettings(ISettingsRepository settings, ClientConfigurator configurator)
		{
			CompositeBootstrapper<TApplicationInformation, TApplicationCapabilities, ClientConfigurator>.ConfigureClientSettings(settings, configurator);
		}

		/// <summary>
		/// The shared modules; the program adds its own, naming these as dependencies.
		/// </summary>
		protected override IModuleCatalog GetModuleCatalog()
		{
			return new ModuleCatalog()
				.AddModule(typeof(ProgressTrackerModule))
				.AddModule(typeof(SettingsDialogModule))
				.AddModule(typeof(ProfileManagementModule))
				.AddModule(typeof(CommunicationModule))
				.AddModule(typeof(SeriesModule))
				.AddModule(typeof(UsageStatisticsModule))
				.AddModule(typeof(NewsfeedModule))
				.AddModule(typeof(StyleSheetModule))
				.AddModule(typeof(FileStoreModule))
				.AddModule(typeof(ZallaRen.WpfClient.Modules.Binder.BinderModule))
				.AddModule(typeof(SeriesTableLayoutModule))
				.AddModule(typeof(EntityBookmarksModule))
				.AddModule(typeof(DynamicTextModule))
				.AddModule(typeof(AutoRecoveryModule))
				.AddModule(typeof(EntityBrowserModule))
				.AddModule(typeof(RecentSearchesModule))
				.AddModule(typeof(EntityHighlightModule))
				.AddModule(typeof(EntityFavoritesModule))
				.AddModule(typeof(CalendarReleaseModule))
				.AddModule(typeof(ToastNotificationsModule))
				.AddModule(typeof(Modules.TimeChartCopySpecial.TimeChartCopySpecialModule));
		}
	}
}
