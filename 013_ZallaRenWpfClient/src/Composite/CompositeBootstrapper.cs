using System;
using System.Runtime.InteropServices;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.AnalysisCache;
using ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Lists;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Analytics.Providers.Excel;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Analytics.Providers.Talrotro;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.RecentSearches;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Account;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Settings;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.WpfClient.Composite
{
	/// <summary>
	/// Composite bootstrapper of a program on the framework: the application information, the
	/// program's capabilities and its settings configurator are registered, then the framework,
	/// analytics and WPF analysis registrations, then the settings through
	/// <see cref="ConfigureSettings"/>. The program supplies the shell and the module catalog.
	/// </summary>
	public abstract class CompositeBootstrapper<TApplicationInformation, TApplicationCapabilities, TConfigurator> : CompositeBootstrapper
		where TApplicationInformation : IApplicationInformation
		where TApplicationCapabilities : IApplicationCapabilities
		where TConfigurator : IWpfClientConfigurator
	{
		protected override void ConfigureContainer()
		{
			base.ConfigureContainer();

			ConfigureClientContainer(Container!, ConfigureSettings);
		}

		/// <summary>
		/// Registers the settings of the framework, the analytics and the WPF client from the
		/// sources the configurator names.
		/// </summary>
		protected virtual void ConfigureSettings(ISettingsRepository settings, TConfigurator configurator)
		{
			ConfigureClientSettings(settings, configurator);
		}

		/// <summary>
		/// The registrations every client program makes, shared with <c>ClientBootstrapper&lt;,&gt;</c>
		/// (which derives from the non-generic <see cref="CompositeBootstrapper"/> through
		/// <c>ClientBootstrapper</c>). Settings are configured last, when the repository and the
		/// configurator resolve.
		/// </summary>
		internal static void ConfigureClientContainer(IUnityContainer container, Action<ISettingsRepository, TConfigurator> configureSettings)
		{
			container.RegisterSingleton<IApplicationInformation, TApplicationInformation>();
			container.RegisterSingleton<IApplicationCapabilities, TApplicationCapabilities>();
			container.RegisterSingleton<TConfigurator>();
			container.RegisterFactory<IWpfClientConfigurator>(c => c.Resolve<TConfigurator>());
			container.RegisterFactory<IAnalyticsConfigurator>(c => c.Resolve<TConfigurator>());
			container.RegisterFactory<IFrameworkConfigurator>(c => c.Resolve<TConfigurator>());

			DefaultFrameworkRegistration.Register(container);
			container.RegisterSingleton<IAccountTypeInformation, AccountTypeInformation>();
			container.RegisterSingleton<IUserAccountConfiguration, UserAccountConfiguration>();

			// The addresses of help, support and the web pages that the views link to (registry
			// settings under "ServerUrls", as the Excel add-in keeps them, with their defaults
			// otherwise), under each interface that its users take.
			container.RegisterRegistrySettings<ServerUrlConfiguration>(new ContainerControlledLifetimeManager(), true, "ServerUrls");
			container.RegisterFactory<IServerUrlConfiguration>(c => c.Resolve<ServerUrlConfiguration>());
			container.RegisterFactory<IHelpMenus>(c => c.Resolve<ServerUrlConfiguration>());
			container.RegisterFactory<IStartPageHelpItems>(c => c.Resolve<ServerUrlConfiguration>());
			container.RegisterFactory<IDataComplianceConfiguration>(c => c.Resolve<ServerUrlConfiguration>());
			container.RegisterFactory<ISearchCodeSamplesConfiguration>(c => c.Resolve<ServerUrlConfiguration>());
			// Where charts are published, and which data keeps them from being published live.
			container.RegisterFactory<IAmplifyConfiguration>(c => c.Resolve<ISettingsRepository>().Load<IAmplifyConfiguration>().Result);
			// The export favorites that the chart views offer, kept for all the programs.
			container.RegisterFactory<Modules.ExportChart.ExportFavoriteSettings>(c => c.Resolve<ISettingsRepository>().Load<Modules.ExportChart.ExportFavoriteSettings>().Result,
				new ContainerControlledLifetimeManager());

			// The analytics registrations, as AnalyticsBootstrapper makes them.
			container.RegisterSingleton<ISeriesProviderManager, ClientSeriesProviderManager>();
			DefaultListsRegistration.Register(container);
			DefaultCalculatedSeriesRegistration.Register(container);
			DefaultMacroProviderRegistration.Register(container);
			DefaultDocumentRegistration.Register(container);
			DefaultCentralDatabaseRegistration.Register(container);
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				DefaultExcelProviderRegistration.Register(container);
			DefaultTalrotroSeriesProviderRegistration.Register(container);
			container.RegisterSingleton<IX13Invoker, X13Invoker>();
			container.RegisterType<IResolveRelativeReferences, RelativeReferenceHelper>();
			container.RegisterSingleton<IRecentSearchPhraseSettingsManager, RecentSearchPhraseSettingsManager>();

			// The analyses with their chart kinds (this registers the analytics' own analyses too).
			ZallaRen.Analytics.Analyses.DefaultWpfAnalysisRegistration.Register(container);

			// The update check of the about boxes and the automatic updates, and the download and
			// installation of the update found (the program registers the ICurrentWindow that owns it).
			container.RegisterSingleton<ZallaRen.Utilities.IUserInformation, ZallaRen.Utilities.UserInformation>();
			container.RegisterType<ZallaRen.Analytics.AutomaticUpdates.IUpdateCheckFileLoader, ZallaRen.Analytics.AutomaticUpdates.UpdateCheckFileLoader>();
			container.RegisterType<ZallaRen.Analytics.AutomaticUpdates.IUpdateProvider, ZallaRen.Analytics.AutomaticUpdates.UpdateProvider>();
			container.RegisterType<ZallaRen.Analytics.AutomaticUpdates.IUpdater, ZallaRen.Analytics.AutomaticUpdates.Updater>();

			// The language of database texts (every program, not the Excel add-in alone).
			container.RegisterInstance<ZallaRen.Translations.IDbLanguageAccessor>(ZallaRen.Translations.DbLanguageAccessor.Default);

			// The feedback dialog (the shell's and the add-ins' message to support).
			container.RegisterType<ZallaRen.ClientContract.Feedback.IFeedbackService, ZallaRen.ClientContract.Feedback.FeedbackService>();
			container.RegisterType<Modules.Feedback.IFeedbackDialogView, Modules.Feedback.FeedbackDialogView>(new TransientLifetimeManager());
			container.RegisterSingleton<IFeedbackController, Modules.Feedback.FeedbackController>();

			// The event subscriptions dialog (the main application's Subscription command).
			container.RegisterType<Modules.EventSubscriptions.ISubscriptionController, Modules.EventSubscriptions.SubscriptionController>();

			// The chart previews of the search and recent-list rows.
			container.RegisterType<ViewModels.ITimeChartPreviewProvider, ViewModels.TimeChartPreviewProvider>();

			// The font favourites of the charts' view properties.
			container.RegisterSingleton<Controls.FontPickerControl.IFontFavorites, Controls.FontPickerControl.FontFavorites>();

			configureSettings(container.Resolve<ISettingsRepository>(), container.Resolve<TConfigurator>());
		}

		internal static void ConfigureClientSettings(ISettingsRepository settings, TConfigurator configurator)
		{
			DefaultFrameworkRegistration.RegisterSettings(settings, configurator);

			settings.RegisterSetting<IExcelDefinitionConfiguration, ExcelDefinitionConfiguration>(null, configurator.ConfigureExcelDefinitionConfiguration(), null);
			settings.RegisterServerSetting<IRecentSearchPhraseSettings, RecentSearchPhraseSettings>("/private/filestore/mrusearch.config");
			settings.RegisterServerSetting<Modules.EventSubscriptions.EventSubscriptionSettings, Modules.EventSubscriptions.EventSubscriptionSettings>("/private/filestore/eventsubscriptions.config");
			settings.RegisterSetting<IAnalysisCacheConfiguration, AnalysisCacheConfiguration>(null, configurator.ConfigureAnalysisCacheConfiguration(), null);
			settings.RegisterSetting<IStyleSheetRepositorySettings, StyleSheetRepositorySettings>(null, configurator.ConfigureLocalStylesheetStorageLocationConfiguration(), null);
			settings.RegisterRegistrySetting<ZallaRen.Analytics.AutomaticUpdates.IAutomaticUpdateConfiguration, ZallaRen.Analytics.AutomaticUpdates.AutomaticUpdateConfiguration>(false, "AutomaticUpdate");
			settings.RegisterRegistrySetting<IAmplifyConfiguration, AmplifyConfiguration>(true, "Amplify");
			settings.RegisterRegistrySetting<Modules.ExportChart.ExportFavoriteSettings, Modules.ExportChart.ExportFavoriteSettings>(false,
				Utilities.RegistryHelper.FormatApplicationStateRegistryKey("Common", "ExportFavorites"));

			// The window positions of the closing and feedback dialogs that the framework registers for every program.
			foreach (var dialog in new[] { "ClosingDialog", "ClosingDocumentsDialog", "ClosingReadOnlyDocumentsDialog", "FeedbackDialog" })
				settings.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
					dialog, true, Utilities.RegistryHelper.FormatApplicationStateRegistryKey("Common", dialog));
			settings.RegisterRegistrySetting<Modules.DocumentVariables.ViewModels.CreateVariableDialogState, Modules.DocumentVariables.ViewModels.CreateVariableDialogState>(
				"CreateVariableDialogViewModel", true, Utilities.RegistryHelper.FormatApplicationStateRegistryKey("Common", "CreateVariableDialog"));
			// The charts' copy special dialog, 590 by 500 until a position is stored (the main application registers its own).
			settings.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
				nameof(Modules.TimeChartCopySpecial.TimeChartCopySpecialViewModel), true,
				Utilities.RegistryHelper.FormatApplicationStateRegistryKey("Common", nameof(Modules.TimeChartCopySpecial.TimeChartCopySpecialDialog)),
				new System.Collections.Generic.Dictionary<string, object> { { WindowPositionConfiguration.HeightName, 500.0 }, { WindowPositionConfiguration.WidthName, 590.0 } });
		}
	}
}
