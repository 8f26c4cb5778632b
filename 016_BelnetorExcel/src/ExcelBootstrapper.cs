/*
 * Configures and starts the Excel add-in client. It writes logs to a named error log, creates no
 * shell window, builds a module catalog with dependencies, registers the add-in's services and
 * adds registry-backed settings. The Excel application source passed in at construction is
 * registered so that modules receive that same object. RunCore depends on ConfigureContainer
 * having run first, because the IWindowsInstallerProductInformation it resolves is registered
 * there. After the base startup, RunCore claims the installer feature, subscribes to login
 * completion, blocks on account verification and then counts the start.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Belnetor.Excel.Core;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Modules.InHouse;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.EmbeddedDataStore;
using Belnetor.Excel.Modules.AboutBox;
using Belnetor.Excel.Modules.Document;
using Belnetor.Excel.Modules.FormsWebBrowserSettings;
using Belnetor.Excel.Modules.Overview;
using Belnetor.Excel.Modules.ReportBrowser;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using Belnetor.Excel.Modules.SeriesAnalysisEditor;
using Belnetor.Excel.Udf;
using Belnetor.Excel.Utilities;
using ZallaRen;
using ZallaRen.Analytics.AutomaticUpdates;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Logging;
using ZallaRen.Logging.Log4Net;
using ZallaRen.Services.Events;
using ZallaRen.Settings2;
using ZallaRen.Translations;
using ZallaRen.Unity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WindowsClient.OAuth;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ClientCommon;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ActionBrowser;
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.Modules.AutomaticUpdates;
using ZallaRen.WpfClient.Modules.ChartSize;
using ZallaRen.WpfClient.Modules.DiscontinuedEntities;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityFavorites;
using ZallaRen.WpfClient.Modules.EntityInformation;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Modules.ExportChart;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.Modules.InformationCampaign;
using ZallaRen.WpfClient.Modules.ProgressTracker;
using ZallaRen.WpfClient.Modules.RecentSearches;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Modules.TimeChartCopySpecial;
using ZallaRen.WpfClient.Modules.UsageStatistics;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using log4net;
using Microsoft.Win32;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using SeriesModule = ZallaRen.WpfClient.Modules.SeriesModule;
using UnityContainerExtensions = Unity.UnityContainerExtensions;

namespace Belnetor.Excel
{
	public partial class ExcelBootstrapper : ApplicationBootstrapper<ApplicationInformation, ExcelAddInApplicationCapabilities, DefaultWpfClientConfigurator>
	{
		/// <summary>
		/// The same object is registered as the IExcelApplicationSource instance in
		/// ConfigureContainer.
		/// </summary>
		private readonly ExcelApplicationSource m_application;

		public ExcelBootstrapper(ExcelApplicationSource application)
		{
			m_application = application;
		}

		protected override void ConfigureLogger()
		{
			ApplicationLogging.ConfigureClientLogging("Belnetor.Excel.err.log");
		}

		/// <summary>
		/// No main WPF window is created. IMainWindow and ICurrentWindow are mapped to
		/// ExcelModalDialogHost instead.
		/// </summary>
		protected override DependencyObject CreateShell() => null;
		protected override Type ProgressTrackerModule => typeof(ProgressTrackerWithPopupModule);
		protected override Type AboutBoxModule => typeof(ExcelAboutBoxModule);

		/// <summary>
		/// Each AddModule call takes a module type and then the names of the modules it depends on.
		/// Those names are type names, so a renamed module must be renamed here too. For example,
		/// SelectSeriesModule waits for five modules, including OutputSettingsModule, before it
		/// initializes.
		/// </summary>
		protected override IModuleCatalog GetModuleCatalog() => base.GetModuleCatalog()
			.AddModule(typeof(OutputSettingsModule))
			.AddModule(typeof(SeriesAnalysisEditorModule))
			.AddModule(typeof(AdditionalMetadataSelectorModule))
			.AddModule(typeof(DiscontinuedEntityInformationModule), typeof(SeriesModule).Name)
			.AddModule(typeof(ReportBrowserModule), typeof(OutputSettingsModule).Name)
			.AddModule(typeof(OverviewModule), typeof(OutputSettingsModule).Name, typeof(AdditionalMetadataSelectorModule).Name)
			.AddModule(typeof(SoftwareUpdatesModule))
			.AddModule(typeof(ActionBrowserModule), typeof(UsageStatisticsModule).Name)
			.AddModule(typeof(ExportChartModule))
			.AddModule(typeof(EntityInformationModule), typeof(StyleSheetModule).Name)
			// The entity browser that the overview and report browser show, and the macros offered for search results.
			.AddModule(typeof(EntityBrowserModule))
			.AddModule(typeof(SelectSeriesModule), typeof(EntityInformationModule).Name, typeof(SeriesAnalysisEditorModule).Name, typeof(RecentSearchesModule).Name, typeof(OutputSettingsModule).Name, typeof(AdditionalMetadataSelectorModule).Name)
			.AddModule(typeof(CalculationProgressModule))
			.AddModule(typeof(InHouseModule))
			.AddModule(typeof(DocumentModule), typeof(FileStoreModule).Name, typeof(OutputSettingsModule).Name, typeof(AdditionalMetadataSelectorModule).Name)
			.AddModule(typeof(FormsWebBrowserSettingsModule))
			.AddModule(typeof(InformationCampaignModule))
			.AddModule(typeof(ChartSizeModule))
			.AddModule(typeof(TimeChartCopySpecialModule))
			;

		protected override ILogger CreateLogger()
		{
			// The logger is published through the static DefaultLogger so that code without
			// container access can reach it; DefaultLogger stays null until this runs.
			DefaultLogger = base.CreateLogger();

			return DefaultLogger;
		}

		protected override void RunCore()
		{
			// The base startup runs first because every Resolve below needs the configured
			// container.
			base.RunCore();

			Logger.LogInfo("Starting");

			var windowsInstallerProductInformation = Container.Resolve<IWindowsInstallerProductInformation>();
			// Development builds skip the feature call, because they get the dummy product
			// information registered in ConfigureContainer.
			if (!windowsInstallerProductInformation.IsDevelopmentBuild)
			{
				WindowsInstaller.UseFeature(windowsInstallerProductInformation.ProductCode, "Application");
			}

			var eventAgency = Container.Resolve<IEventAgency>();
			// Subscribed before the login, which publishes the event once the account's roles are
			// read, with keep-alive true, so the handler stays subscribed.
			eventAgency
				.GetEvent<LoginCompleteEvent, LoginCompleteEventPayload>()
				.Subscribe(OnLogin, default(ThreadingMethod), true);

			// Wait blocks until verification ends and wraps any failure in an AggregateException.
			// The catch logs the failure and lets startup continue, so the start is still counted.
			try
			{
				Container.Resolve<AccountVerifier>().VerifyAsync().Wait();
			}
			catch (Exception e)
			{
				Logger.LogError(e, "Failed to ensure logged in.");
			}

			var usageCounter = Container.Resolve<IUsageCounter>();
			// The start counter is split by process bitness, such as "Belnetor.Excel.Start.x64".
			usageCounter.Increment("Belnetor.Excel.Start." + (Environment.Is64BitProcess ? "x64" : "x86"));
		}

		/// <summary>
		/// The facade is registered as a singleton, so every holder of IAccountRoleSourceFacade
		/// sees the notification. The method does no awaiting and completes synchronously.
		/// </summary>
		private async Task OnLogin(LoginCompleteEventPayload payload)
		{
			var accountRoleSourceFacade = Container.Resolve<IAccountRoleSourceFacade>();
			accountRoleSourceFacade.NotifyReady();
		}

		protected override void ConfigureContainer()
		{
			// Registrations below come after the base ones. In Unity, a later registration of the
			// same type and name replaces the earlier one.
			base.ConfigureContainer();

			var log = Logger;
			var isDevelopmentBuild = typeof(ExcelBootstrapper).Assembly.GetName().Version == new Version(0,0,0,0);
			if (isDevelopmentBuild)
			{
				log.LogInfo("Starting development build. ");

                Container
                    .RegisterType<IWindowsInstallerProductInformation, DummyWindowsInstallerProductInformation>(
                        new ExternallyControlledLifetimeManagerEx(),
                        new InjectionConstructor("Quanovel", false, new Version(0, 0, 0, 0), String.Empty, string.Empty)
                        );
            }
			else
			{
                Container
                    .RegisterType<IWindowsInstallerProductInformation, WindowsInstallerProductInformation>(
                        new ExternallyControlledLifetimeManagerEx(),
                        new PartialInjectionConstructor("Quanovel", new ResolvedParameter<IRegistryAccessor>("HKLM"))
                        );
            }

            // ExcelModalDialogHost is registered with a container-controlled lifetime, and the
            // four interface mappings to it carry no lifetime of their own. Resolving any of the
            // four interfaces therefore returns that one shared host instance.
            Container

				.RegisterInstance<ICultureChanger>(new CultureChanger(1033))
				.RegisterInstance<IExcelApplicationSource>(m_application)
				.RegisterSingleton<IAccountRoleSourceFacade, AccountRoleSourceFacade>()
				.RegisterType<ExcelModalDialogHost>(new ContainerControlledLifetimeManager())
				.RegisterType<IErrorsServiceFilter, ExcelModalDialogHost>()
				.RegisterType<IModalDialogHost, ExcelModalDialogHost>()
				.RegisterType<IMainWindow, ExcelModalDialogHost>() // Not nice, but it has to exist in .Core
				.RegisterType<ICurrentWindow, ExcelModalDialogHost>() // Not nice, but it has to exist in .Core
				.RegisterType<ICommandBarService, NullCommandBarService>(new ExternallyControlledLifetimeManagerEx())
				.RegisterInstance<IPerDocumentResolver>(new PerDocumentUnityContainerAdapter(Container))

				.RegisterType<IEntityDataStore, EntityDataStore>()
				// Each processed data set's calculation task gets a manager of its own document model.
				.RegisterType<ICalculationManager, Belnetor.Excel.Core.EmbeddedDataStore.SeriesData.CalculationManager>()
				.RegisterType<IAutomationAddInRegister, AutomationAddInRegister>(new ContainerControlledLifetimeManager())
				.RegisterType<IManuscriptViewModel, ManuscriptViewModel>()
				.RegisterType<IUdfDataRetriever, UdfDataRetriever>(new ContainerControlledLifetimeManager())
				.RegisterType<IContributeReporter, ContributeReporter>(new ContainerControlledLifetimeManager())
				.RegisterType<IContributionFormatter, ContributionFormatter>()
				.RegisterType<ICredentialsVerifier, CredentialsVerifier>(new ContainerControlledLifetimeManager())
				.RegisterType<ICustomTitleGenerator, CustomTitleGenerator>(new ContainerControlledLifetimeManager())
				.RegisterType<IUdfRefresher, UdfRefresher>(new ContainerControlledLifetimeManager())
				.RegisterType<IExcelSeriesWithRevisionsCatalog, ExcelSeriesWithRevisionsCatalog>(new ContainerControlledLifetimeManager())

				.RegisterType<IExcelEntityInformationController, ExcelEntityInformationController>(new ContainerControlledLifetimeManager())
				// The discontinued check of the data sets picks its detector by the data's XML root name.
				.RegisterType<IEmbeddedDataDiscontinuedDetector, SeriesDataStoreEmbeddedDataDiscontinuedDetector>("DataStoreDefinition")
				.RegisterType<IEmbeddedDataDiscontinuedDetector, DocumentDataStoreEmbeddedDataDiscontinuedDetector>("DocumentDataStoreDefinition")
				
				.RegisterType<IFileSystemItemNameController, FileSystemItemNameController>()
				.RegisterSingleton<ZallaRen.Utilities.IHelpUriProvider, ExcelHelpUriProvider>()
				.RegisterSingleton<IApplicationCapabilities, ExcelAddInApplicationCapabilities>()
				.RegisterInstance<IEnableLocationsForFavoritesInSeriesList>(new ExcelEnableLocationsForFavoritesInSeriesList())
				.RegisterType<ISettingsMetadata, SettingsMetadata>()
				;

			// This step comes after the registrations, and the handler resolves
			// ITemporaryFileManager only when the event fires, not at subscription.
			RegisterDailyTemporaryFileCleanup();

            OAuthConnectorConfiguration.RegisterFacadeWebConnector(Container);
        }

		/// <summary>
		/// Adds the Contribute configuration and the international letters as registry-backed settings
		/// after the base settings.
		/// </summary>
		protected override void ConfigureSettings(ISettingsRepository settings, DefaultWpfClientConfigurator configurator)
		{
			// The base settings are registered first, and the two settings below are added after
			// them.
			base.ConfigureSettings(settings, configurator);

			settings.RegisterRegistrySetting<IContributeConfiguration, ContributeConfiguration>(true, "Contribute");
			// The row and column letters that pasted cell references are read with.
			settings.RegisterRegistrySetting<IInternationalExcelLetterSettings, InternationalExcelLetterSettings>(false, "InternationalLetters");
		}

		private void RegisterDailyTemporaryFileCleanup()
		{
			var eventAggregator = Container.Resolve<IEventAggregator>();
			// Passing true for the last argument keeps a strong reference to the handler, so the
			// subscription lasts as long as the aggregator does. The cache scavenge runs on a
			// background thread, away from the UI thread.
			eventAggregator.GetEvent<DailyTaskEvent>().Subscribe(
				() =>
				{
					var temporaryFileManager = Container.Resolve<ITemporaryFileManager>();
					temporaryFileManager.ScavengeCache();
				}, ThreadOption.BackgroundThread, true);
		}

		/// <summary>
		/// Static and process-wide, set only by CreateLogger.
		/// </summary>
		public static ILogger DefaultLogger { get; private set; }

		/// <summary>
		/// Registered as an instance in ConfigureContainer and always reports enabled.
		/// </summary>
		private sealed class ExcelEnableLocationsForFavoritesInSeriesList : IEnableLocationsForFavoritesInSeriesList
		{
			bool IEnableLocationsForFavoritesInSeriesList.IsEnabled => true;
		}
	}
}
