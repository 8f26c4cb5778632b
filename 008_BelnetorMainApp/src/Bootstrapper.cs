/*
 * Starts the desktop client. The container and settings overrides register services,
 * registry-backed settings and the module catalog with each module's dependencies. RunCore drives
 * startup around base.RunCore: it opens activity-manager initialization, records the running
 * version and clears cached data after a version change, and loops until credentials are in place.
 * It then enables downloads, signs in, loads a cache policy, starts background tasks and closes
 * initialization. The background task service started there is held in a field so Dispose can
 * release it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Principal;
using System.Windows;
using System.Windows.Threading;
using ZallaRen;
using ZallaRen.Analytics.AutomaticUpdates;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Settings2;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Unity;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls.FontPickerControl;
using ZallaRen.WpfClient.Controls.SeriesGridControl;
using ZallaRen.WpfClient.ClientCommon;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.ActionBrowser;
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.WpfClient.Modules.AutomaticUpdates;
using ZallaRen.WpfClient.Modules.Binder;
using ZallaRen.WpfClient.Modules.CalendarRelease;
using ZallaRen.WpfClient.Modules.ChartSize;
using ZallaRen.WpfClient.Modules.DocumentTemplates;
using ZallaRen.WpfClient.Modules.DynamicText;
using ZallaRen.WpfClient.Modules.EntityHighlighting;
using ZallaRen.WpfClient.Modules.EntityRelations;
using ZallaRen.WpfClient.Modules.ExportChart;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Modules.FormulaLanguage;
using ZallaRen.WpfClient.Modules.Newsfeed;
using ZallaRen.WpfClient.Modules.RecentSearches;
using ZallaRen.WpfClient.Modules.SeriesTableLayout;
using ZallaRen.WpfClient.Modules.SeriesWithRevisionsDialog;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Modules.TimeChartCopySpecial;
using ZallaRen.WpfClient.Modules.TimeRangeStore;
using ZallaRen.WpfClient.Modules.UsageStatistics;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WindowsClient.OAuth;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using Belnetor.MainApp.Modules.BrowseActivity;
using Belnetor.MainApp.Modules.DiscontinuedEntities;
using Belnetor.MainApp.Modules.DocumentRefresher;
using Belnetor.MainApp.Modules.MacroActivity;
using Belnetor.MainApp.Modules.MyListsActivity;
using Belnetor.MainApp.Modules.MyTemplatesActivity;
using Belnetor.MainApp.Modules.MySeriesActivity;
using Belnetor.MainApp.Modules.PublishWebActivity;
using Belnetor.MainApp.Modules.RecentExpressions;
using Belnetor.MainApp.Modules.ReleasesActivity;
using Belnetor.MainApp.Modules.SearchActivity;
using Belnetor.MainApp.Modules.StartPageActivity;
using Belnetor.MainApp.Modules.StyleSheetActivity;
using Belnetor.MainApp.Modules.UnreachableServersNotification;
using Belnetor.MainApp.Modules.WatchlistActivity;
using Belnetor.MainApp.Documents;
using Microsoft.Win32;
using Prism.Modularity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Belnetor.MainApp
{
	/// <summary>
	/// Plugs this program's information and capability types into the shared client bootstrapper,
	/// which supplies the Container, Logger and InitializeAsEmbedded members used below.
	/// </summary>
	public sealed class Bootstrapper : ClientBootstrapper<ApplicationInformation, ApplicationCapabilities>
	{
		/// <summary>
		/// Set only once RunCore gets as far as starting background tasks; Dispose nulls it after
		/// disposing, so a second Dispose leaves it alone.
		/// </summary>
		private BackgroundTaskService m_backgroundTaskService;

		public Bootstrapper(CommandLineHandler commandLineHandler)
			: base(commandLineHandler)
		{
		}

		protected override bool DefaultCommandBarVisible => true;

		protected override string NewsActivityName => "StartPage";

		/// <summary>
		/// Order matters here: the activity manager enters initialization first, automated
		/// credentials can end the run before base.RunCore, and downloads are only enabled once the
		/// credentials loop succeeds.
		/// </summary>
		protected override void RunCore()
		{
			TaskUtilities.VerifyAccess();

			var logger = Logger;

			IActivityManager activityManager = Container.Resolve<IActivityManager>();
			// Paired with EndInitialize near the end of this method, which comes after sign-in and
			// background tasks are set up.
			activityManager.BeginInitialize();

			ISettingsRepository settingsRepository = Container.Resolve<ISettingsRepository>();
			// When automated user credentials are set, the run stops here, before base.RunCore and
			// everything below, so no version check, sign-in or background work happens.
			if (this.SetAutomatedUserCredentials(settingsRepository))
			{
				return;
			}

			base.RunCore();

			IWindowsInstallerProductInformation windowsInstallerProductInformation = Container.Resolve<IWindowsInstallerProductInformation>();

			logger.LogInfo($"Starting with arguments: {Environment.CommandLine}");
			// Installer details are logged only at debug level and only for installed builds; a
			// development build has the dummy product information registered in
			// ConfigureContainer.
			if (logger.IsDebugEnabled && !windowsInstallerProductInformation.IsDevelopmentBuild)
			{
				logger.LogDebug(
					$"Product information InstalledVersion='{windowsInstallerProductInformation.InstalledVersion},'" +
					$" PackagePath='{windowsInstallerProductInformation.PackagePath}', IsAuthorizedLimitedUserAccessApplication='{windowsInstallerProductInformation.IsAuthorizedLimitedUserAccessApplication}', Is64BitPackage={windowsInstallerProductInformation.Is64BitPackage}, Is64BitRuntime={Environment.Is64BitProcess}.");
			}

			if (!windowsInstallerProductInformation.IsDevelopmentBuild)
			{
				// Reports use of the installer feature named Application for this product code;
				// skipped for development builds, whose product information is the dummy one.
				WindowsInstaller.UseFeature(windowsInstallerProductInformation.ProductCode, "Application");
			}

			// With auto-recovery disabled, a logoff or shutdown is vetoed whenever
			// activityManager.Closing() returns nonzero: 1 sets e.Cancel to true, while 0 lets the
			// session end. With auto-recovery enabled, no handler is attached.
			if (!Container.Resolve<ISettingsRepository>().Load<IAutoRecoveryGlobalSettings>().Result.Enabled)
			{
				Application.Current.SessionEnding += (sender, e) => e.Cancel = (activityManager.Closing() != 0);
			}

			IErrorSink errorSink = Container.Resolve<IErrorSink>();
			IResetManager resetManager = Container.Resolve<IResetManager>();
			// Runs before downloads are enabled, so a version change clears cached data before
			// anything new is fetched.
			CheckUpdateState(resetManager, settingsRepository);

			// Retries until EnsureCredentials succeeds. A failure marked as cancelled ends RunCore
			// here, before downloads are enabled; any other failure goes round the loop again.
			while (true)
			{
				if (EnsureCredentials(settingsRepository, out var failedWithCancel))
				{
					break;
				}
				if (failedWithCancel)
				{
					return;
				}
			}

			AllowDownloads.IsAllowed = true;

			var cachePolicyManager = Container.Resolve<ICachePolicyManager>();

			// Both tasks are waited on synchronously on this thread. A failure from the sign-in or
			// from the cache policy lookup, surfaced by Wait as an AggregateException, is reported
			// to the error sink, and startup carries on.
			try
			{
				// The account check of EnsureCredentials has read the roles unless the credentials were
				// just entered or the check was skipped; then they are read with the sign-in.
				var task1 = Container.Resolve<ZallaRen.AccountSettings.IAccountRoleSource>().IsReady
					? Container.Resolve<IWebConnector>().EnsureLoggedIn()
					: Container.Resolve<AccountVerifier>().VerifyAsync();
				task1.Wait();
				// Looked up only after the sign-in task has finished, since task1.Wait comes
				// first.
				var task = cachePolicyManager.FindCachePolicyAsync("config.general");
				task.Wait();
			}
			catch (Exception ex)
			{
				errorSink.ReportError(ex);
			}

			logger.LogDebug("NotifyInitializationCompleted");
			// Signalled after the sign-in attempt, whether or not it failed.
			resetManager.NotifyInitializationCompleted();
			// nameof(MainApp) yields MainApp, so the counter incremented is
			// MainApp.Application.StartEmbedded or MainApp.Application.Start.
			if (InitializeAsEmbedded)
			{
				Container.Resolve<IUsageCounter>().Increment($"{nameof(MainApp)}.Application.StartEmbedded");
			}
			else
			{
				Container.Resolve<IUsageCounter>().Increment($"{nameof(MainApp)}.Application.Start");
			}

			RegisterDailyTemporaryFileCleanup();

			m_backgroundTaskService = Container.Resolve<BackgroundTaskService>();
			// Started after initialization is signalled; the instance is kept for Dispose.
			m_backgroundTaskService.Run();

			var assemblyVersion = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0, 0, 0);
			if (!assemblyVersion.Equals(windowsInstallerProductInformation.InstalledVersion))
			{
				errorSink.ReportError("Corrupt installation detected. Assembly version mismatch. Installed version = {0}, assembly version = {1}.",
					windowsInstallerProductInformation.InstalledVersion, assemblyVersion);
			}

			logger.LogDebug("EndInitialize");
			activityManager.EndInitialize();

			// One-shot timer: the first tick comes at least one second later, at application-idle
			// priority, then stops the timer before notifying that important initialization is
			// done.
			var timer = new DispatcherTimer(DispatcherPriority.ApplicationIdle) {Interval = new TimeSpan(0, 0, 1)};
			timer.Tick += (sender, args) =>
				{
					timer.Stop();
					resetManager.NotifyImportantInitializationCompleted();
				};
			timer.Start();
			Container.Resolve<DefaultExportFavoritesLoader>().LoadDefaults(false);
		}

		/// <summary>
		/// Base cleanup runs first. The background task service is released only on explicit
		/// disposal, and the null check covers a run that never started it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing && m_backgroundTaskService != null)
			{
				m_backgroundTaskService.Dispose();
				m_backgroundTaskService = null;
			}
		}

		private void CheckUpdateState(IResetManager resetManager, ISettingsRepository settingsRepository)
		{
			ILogger logger = Logger;

			IAutomaticUpdateState automaticUpdateState = settingsRepository.Load<IAutomaticUpdateState>().Result;
			string currentVersion = Container.Resolve<IApplicationInformation>().ClientApplicationVersion.ToString();
			logger.LogDebug($"{nameof(CheckUpdateState)}: Previous version = {automaticUpdateState.LastUsedVersion}, current version = {currentVersion}.");
			if (!string.Equals(automaticUpdateState.LastUsedVersion, currentVersion, StringComparison.Ordinal))
			{
				logger.LogInfo($"{nameof(CheckUpdateState)}: Clearing cached data.");
				resetManager.Clear(ClearCacheReason.PreviousInstallation);
			}

			if (automaticUpdateState.FoundUpdate)
			{
				// A found update has its reminder time reset to the earliest possible value.
				automaticUpdateState.RemindAgainAfter = DateTime.MinValue;
			}
			automaticUpdateState.LastUsedVersion = currentVersion;
			settingsRepository.Save(automaticUpdateState).Wait();
		}

		/// <summary>
		/// Picks real or dummy installer information by assembly version, then registers the
		/// activity manager, registry-backed settings, dialogs, capabilities and the web connector.
		/// </summary>
		protected override void ConfigureContainer()
		{
			base.ConfigureContainer();

			ILogger logger = Logger;

			if (typeof(Bootstrapper).Assembly.GetName().Version == new Version(0, 0, 0, 0))
			{
				// Probably a development build.
				logger.LogInfo("Starting development build. ");
				Container.RegisterType<IWindowsInstallerProductInformation, DummyWindowsInstallerProductInformation>(
					new ExternallyControlledLifetimeManagerEx(), new InjectionConstructor(new object[]
					{
						"Quanovel", false, new Version(0, 0, 0, 0), string.Empty, string.Empty
					}));
			}
			else
			{
				Container.RegisterType<IWindowsInstallerProductInformation, WindowsInstallerProductInformation>(
					new ExternallyControlledLifetimeManagerEx(),
					new PartialInjectionConstructor(new object[] {"Quanovel", new ResolvedParameter<IRegistryAccessor>("HKLM")}));
			}

			// The activity manager's state is kept under the MainApp application-state key, with
			// ActivityManager as its name.
			Container.RegisterRegistrySettings<IActivityManagerState, ActivityManagerSettings>(
				new ContainerControlledLifetimeManager(), false,
				RegistryHelper.FormatApplicationStateRegistryKey(nameof(MainApp), nameof(ActivityManager)));
			// Registered once as a container-held singleton; the interface mappings below point at
			// this type, so each resolves to that one instance.
			Container.RegisterType<ActivityManager>(new ContainerControlledLifetimeManager());
			Container.RegisterType<IActivityManager, ActivityManager>();
			Container.RegisterType<IActivityRegister, ActivityManager>();
			Container.RegisterType<IActionSource, ActivityManager>();
			Container.RegisterType<IRecentFilesService, ActivityManager>();
			Container.RegisterType<IApplicationService, ActivityManager>();
			Container.RegisterType<IDocumentManager, ActivityManager>();
			Container.RegisterType<ICommandBarService, CommandBarService>(
				new ContainerControlledLifetimeManager());

			// Publish-web state is kept under the Common application-state key, not MainApp's.
			Container.RegisterRegistrySettings<IPublishWebDocumentsState, PublishWebDocumentsState>(
				new ContainerControlledLifetimeManager(), true,
				RegistryHelper.FormatApplicationStateRegistryKey("Common", "PublishWeb\\State"));

			Container.RegisterType<ShellViewModel>();
			Container.RegisterType<IShellView, Shell>();

			Container.RegisterType<ListDataDocumentsBase, DocumentsToApplyStylesheetProvider>();
			Container.RegisterType<ICopySpecialController, CopySpecialDialogController>();
			Container.RegisterType<ICopySpecialView, CopySpecialDialog>();
			Container.RegisterRegistrySettings<ICopySpecialSettings, CopySpecialSettings>(new ContainerControlledLifetimeManager(), false,
				RegistryHelper.FormatApplicationStateRegistryKey(nameof(MainApp), typeof(CopySpecialSettings).Name));
			Container.RegisterSingleton<IMainViewProperties, MainViewProperties>(new PartialInjectionConstructor(true));
			Container.RegisterType<ICalculationDocumentFactory, DocumentFactoryWrapper>();
			// One shared capabilities object, which holds only fixed flags.
			Container.RegisterSingleton<IApplicationCapabilities, ApplicationCapabilities>();
			Container.RegisterSingleton<IBinderWindowConfiguration, MainAppBinderWindowConfiguration>();
			Container.RegisterType<IDiscontinuedEntityPreviewer, DiscontinuedEntityPreviewer>();
			Container.RegisterType<IFunctionEditorController, FunctionEditorController>();
			Container.RegisterSingleton<IHelpUriProvider, MainAppHelpUriProvider>();
			// The window that an update's installation is started over: the dialog host's, as in the
			// Excel add-in (the host is the one that IModalDialogHost resolves to).
			Container.RegisterFactory<ICurrentWindow>(c => (ModalDialogHost)c.Resolve<IModalDialogHost>());

			// The web connector that RunCore signs in with, as the other programs register it.
			OAuthConnectorConfiguration.RegisterFacadeWebConnector(Container);
		}

		/// <summary>
		/// Registers window and update settings in the registry. Only the time-chart copy-special
		/// dialog gets defaults: a height of 500 and a width of 590.
		/// </summary>
		protected override void ConfigureSettings(ISettingsRepository settings, ClientConfigurator configurator)
		{
			base.ConfigureSettings(settings, configurator);
			settings.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
				nameof(TimeChartCopySpecialViewModel), true,
				RegistryHelper.FormatApplicationStateRegistryKey(nameof(MainApp), $"{nameof(TimeChartCopySpecialDialog)}"),
				new Dictionary<string, object> {{WindowPositionConfiguration.HeightName, 500.0}, {WindowPositionConfiguration.WidthName, 590.0}});

			settings.RegisterRegistrySetting<IWindowPositionAndStateConfiguration, WindowPositionAndStateConfiguration>(
				false, RegistryHelper.FormatApplicationStateRegistryKey(nameof(MainApp), "ApplicationPosition"), null);

			settings.RegisterRegistrySetting<IFontFavoriteSettings, FontFavoriteSettings>(
				false, RegistryHelper.FormatApplicationStateRegistryKey(nameof(MainApp),
					typeof(FontFavoriteSettings).Name), null);

			settings.RegisterRegistrySetting<IAutomaticUpdateState, AutomaticUpdateState>(
				false, RegistryHelper.FormatApplicationStateRegistryKey(nameof(MainApp), "AutomaticUpdate"), null);
		}

		/// <summary>
		/// Prism loads each module after the modules whose names follow its type in the same call.
		/// typeof(X).Name and nameof(X) give the same short class name. Names written as plain
		/// strings must match a module's name exactly.
		/// </summary>
		protected override IModuleCatalog GetModuleCatalog()
		{
			return base.GetModuleCatalog()
				.AddModule(
					typeof(ActionBrowserModule),
					typeof(CommunicationModule).Name,
					nameof(UsageStatisticsModule))
				.AddModule(
					typeof(FormulaLanguageModule))
				.AddModule(
					typeof(AdditionalMetadataSelectorModule))
				.AddModule(
					typeof(StartPageActivityModule),
					nameof(NewsfeedModule),
					nameof(UsageStatisticsModule))
				.AddModule(
					typeof(BrowseActivityModule),
					nameof(WatchlistActivityModule),
					nameof(StyleSheetModule),
					nameof(UsageStatisticsModule),
					nameof(FileStoreModule),
					nameof(SeriesTableLayoutModule),
					nameof(AdditionalMetadataSelectorModule),
					"EntityBookmarksModule")
				.AddModule(
					typeof(DocumentRefresherModule))
				.AddModule(
					typeof(AnalyticsActivityModule),
					nameof(StyleSheetModule),
					nameof(FormulaLanguageModule),
					nameof(DynamicTextModule),
					nameof(AdditionalMetadataSelectorModule),
					nameof(AutoRecoveryModule))
				.AddModule(
					typeof(SearchActivityModule),
					"BrowseActivityModule",
					"EntityBrowserModule",
					$"{nameof(AnalyticsActivityModule)}",
					$"{nameof(RecentSearchesModule)}",
					$"{nameof(EntityHighlightModule)}",
					$"{nameof(EntityRelationsModule)}",
					"EntityFavoritesModule")
				.AddModule(
					typeof(ReleasesActivityModule),
					nameof(AnalyticsActivityModule),
					nameof(CalendarReleaseModule))
				.AddModule(
					typeof(WatchlistActivityModule),
					nameof(ReleasesActivityModule),
					"ToastNotificationsModule")
				.AddModule(
					typeof(MySeriesActivityModule),
					nameof(WatchlistActivityModule),
					"CommunicationModule",
					"MyListsActivityModule")
				.AddModule(
					typeof(StyleSheetActivityModule),
					nameof(MySeriesActivityModule),
					nameof(StyleSheetModule),
					nameof(UsageStatisticsModule),
					nameof(AutoRecoveryModule))
				.AddModule(
					typeof(DiscontinuedEntityInformationModule),
					nameof(SeriesModule))
				.AddModule(
					typeof(PublishWebModule))
				.AddModule(
					typeof(PublishWebActivityModule),
					nameof(ReleasesActivityModule),
					nameof(PublishWebModule),
					"StyleSheetActivityModule")
				.AddModule(
					typeof(TimeRangeStoreModule))
				.AddModule(
					typeof(EntityRelationsModule),
					nameof(CommunicationModule))
				.AddModule(
					typeof(SeriesWithRevisionsDialogModule))
				.AddModule(
					typeof(MyListsActivityModule), "FileStoreModule")
				.AddModule(
					typeof(RecentExpressionsModule))
				.AddModule(
					typeof(UnreachableServersNotificationModule))
				.AddModule(
					typeof(DocumentTemplatesModule))
				.AddModule(
					typeof(MyTemplatesActivityModule))
				.AddModule(
					typeof(MacroActivityModule))
				.AddModule(
					typeof(SoftwareUpdatesModule))
				.AddModule(
					typeof(ChartSizeModule));
		}

		/// <summary>
		/// The view is cast to Window, so the registered IShellView must be a Window. A normal
		/// start shows it; an embedded start does not show it and calls StartEmbedded instead.
		/// Either way the window is returned as the shell.
		/// </summary>
		protected override DependencyObject CreateShell()
		{
			var shellViewModel = Container.Resolve<ShellViewModel>();
			var shell = (Window) shellViewModel.View;
			if (!InitializeAsEmbedded)
			{
				shell.Show();
			}
			else
			{
				shellViewModel.StartEmbedded();
			}
			return shell;
		}
	}
}
