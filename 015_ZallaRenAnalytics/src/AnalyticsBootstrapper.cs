/*
 * Extends the framework bootstrapper's container and settings setup with the analytics services.
 * ConfigureContainer runs the base registration first. It then makes ClientSeriesProviderManager
 * the single shared ISeriesProviderManager and calls each feature area's registration helper in
 * turn, adding the Excel provider only on Windows. ConfigureSettings also runs its base first,
 * then registers the Excel definition, recent-search and analysis cache settings. The Excel and
 * cache settings take their sources from the configurator.
 */
using System.Runtime.InteropServices;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.AnalysisCache;
using ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Lists;
using ZallaRen.Analytics.Providers.Talrotro;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Analytics.Providers.Excel;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.DataSeries;
using ZallaRen.RecentSearches;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using Unity;

namespace ZallaRen.Analytics;

public abstract class AnalyticsBootstrapper<TConfig, TAppInfo> : FrameworkBootstrapper<TConfig, TAppInfo>
	where TConfig : IAnalyticsConfigurator
	where TAppInfo : IApplicationInformation
{
	protected override void ConfigureContainer()
	{
		// Runs before the registrations below, so in Unity a mapping repeated here for the same
		// type replaces the one from the base.
		base.ConfigureContainer();

		// Registered as a singleton, so every resolve of ISeriesProviderManager gets the same
		// manager instance.
		Container.RegisterSingleton<ISeriesProviderManager,ClientSeriesProviderManager>();

		Lists.DefaultListsRegistration.Register(Container);
		CalculatedSeries.DefaultCalculatedSeriesRegistration.Register(Container);
		Providers.Macro.DefaultMacroProviderRegistration.Register(Container);
		Analyses.DefaultAnalysisRegistration.Register(Container);
		Document.DefaultDocumentRegistration.Register(Container);
		Providers.CentralDatabase.DefaultCentralDatabaseRegistration.Register(Container);
		// On other platforms no Excel provider types are registered, so nothing that depends on
		// them can be resolved there.
		if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			Providers.Excel.DefaultExcelProviderRegistration.Register(Container);
		Providers.Talrotro.DefaultTalrotroSeriesProviderRegistration.Register(Container);
		Container.RegisterSingleton<IX13Invoker,X13Invoker>();
		Container.RegisterSingleton<AnalysisResultCache>();
		// Registered without a lifetime, so Unity builds a new RelativeReferenceHelper on each
		// resolve.
		Container.RegisterType<IResolveRelativeReferences, RelativeReferenceHelper>();

		Container.RegisterSingleton<IRecentSearchPhraseSettingsManager, RecentSearchPhraseSettingsManager>();
		// The language of database texts, as the WPF programs register it.
		Container.RegisterInstance<Translations.IDbLanguageAccessor>(Translations.DbLanguageAccessor.Default);
	}

	protected override void ConfigureSettings(ISettingsRepository settings, TConfig configurator)
	{
		base.ConfigureSettings(settings,configurator);

		settings.RegisterSetting<IExcelDefinitionConfiguration,ExcelDefinitionConfiguration>(null, configurator.ConfigureExcelDefinitionConfiguration(), null);
		// Unlike the other two settings, this one is stored at a fixed server path instead of
		// using sources from the configurator.
		settings.RegisterServerSetting<IRecentSearchPhraseSettings, RecentSearchPhraseSettings>("/private/filestore/mrusearch.config");
		settings.RegisterSetting<IAnalysisCacheConfiguration,AnalysisCacheConfiguration>(null, configurator.ConfigureAnalysisCacheConfiguration(), null);
	}
}
