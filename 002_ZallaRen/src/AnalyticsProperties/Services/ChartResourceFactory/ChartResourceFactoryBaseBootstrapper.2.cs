/*
 * Configures the dependency-injection container for a bootstrapper whose run step does nothing, so
 * its work is the service registration. It registers the supplied web connector, role source and
 * application information, plus the current synchronization context, as instances, together with a
 * null usage counter and English as the fixed database language. Several services follow one
 * pattern. The real implementation is registered under the name "Base", a collecting wrapper is
 * registered as a singleton built on that named entry, and the unnamed interface mapping points at
 * the wrapper. Ordinary resolutions therefore pass through collectors that record what gets
 * loaded.
 */
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Analytics.Lists;
using ZallaRen.AnalyticsProperties.ContainerUtilities;
using ZallaRen.AccountSettings;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Translations;
using ZallaRen.Unity;
using ZallaRen.UsageStatistics;
using System.Threading;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
namespace ZallaRen.AnalyticsProperties.Services.ChartResourceFactory
{
    public abstract class ChartResourceFactoryBaseBootstrapper<TConfig, TAppInfo> : AnalyticsBootstrapper<TConfig, TAppInfo>
        where TConfig : IAnalyticsConfigurator
        where TAppInfo : IApplicationInformation
    {
        private readonly IWebConnector m_webConnector;
        private readonly IAccountRoleSource m_accountRoleSource;
        private readonly IApplicationInformation m_applicationInformation;
        protected ChartResourceFactoryBaseBootstrapper(IWebConnector webConnector, IAccountRoleSource accountRoleSource, IApplicationInformation applicationInformation)
        {
            m_webConnector = webConnector;
            m_accountRoleSource = accountRoleSource;
            m_applicationInformation = applicationInformation;
        }
        /// <summary>
        /// Nothing runs at startup; only the container configuration matters.
        /// </summary>
        protected override void RunCore()
        {
        }
        protected override void ConfigureContainer()
        {
            // The base registrations run first, so any registration below with the same type and
            // name replaces the one made there.
            base.ConfigureContainer();
            // SynchronizationContext.Current is captured at configuration time and is null when no
            // context is installed on the calling thread.
            Container.RegisterInstance(SynchronizationContext.Current);
            Container.RegisterInstance(m_webConnector);
            Container.RegisterInstance(m_accountRoleSource);
            Container.RegisterInstance(m_applicationInformation);
            Container.RegisterType<IUsageCounter, NullUsageCounter>();
            Container.RegisterType<IPerDocumentResolver, PerDocumentUnityContainerAdapter>();
            Container.RegisterInstance<IDbLanguageAccessor>(FixedDbLanguageAccessor.English);
            Container.RegisterType<IMyListCatalog, MyListCatalog>("Base");
            // The wrapper's constructor is given the "Base" catalog, so resolving it does not loop
            // back to the wrapper itself.
            Container.RegisterSingleton<MyListCatalogCollector>(new PartialInjectionConstructor(new ResolvedParameter<IMyListCatalog>("Base")));
            // The unnamed mapping makes every plain IMyListCatalog request resolve to the
            // collector registered just above.
            Container.RegisterType<IMyListCatalog, MyListCatalogCollector>();
            Container.RegisterSingleton<StrongReferenceCache>();
            Container.RegisterType<IItemCache<DictionaryAttributeDefinition>, StrongReferenceCache>(new ContainerControlledLifetimeManager());
            // The named base catalog and entity loader use container-controlled lifetimes, so each
            // named entry yields one shared instance.
            Container.RegisterType<ISeriesCatalog, SeriesCatalog>("Base", new ContainerControlledLifetimeManager());
            Container.RegisterSingleton<CollectingInHouseSeriesCatalog>(new PartialInjectionConstructor(new ResolvedParameter<ISeriesCatalog>("Base")));
            Container.RegisterType<ISeriesCatalog, CollectingInHouseSeriesCatalog>();
            Container.RegisterType<IEntityLoader, EntityLoader>("Base", new ContainerControlledLifetimeManager());
            Container.RegisterSingleton<CollectingEntityLoader>(new PartialInjectionConstructor(new ResolvedParameter<IEntityLoader>("Base")));
            Container.RegisterType<IEntityLoader, CollectingEntityLoader>();
            // A second, separately named EntityLoader singleton feeds the dictionary attribute
            // database, so its downloads bypass CollectingEntityLoader and are not recorded.
            Container.RegisterSingleton<IEntityLoader, EntityLoader>("RealLoader");
            Container.RegisterSingleton<DictionaryAttributeDatabaseManager>(new PartialInjectionConstructor(new ResolvedParameter<IEntityLoader>("RealLoader")));
            Container.RegisterType<IDictionaryAttributeDatabase, DictionaryAttributeDatabaseManager>();
            Container.RegisterType<IFileLoader, FileLoader>("Base", new ContainerControlledLifetimeManager());
            DefaultWpfAnalysisRegistration.Register(Container);
            // Search downloads follow the same pattern: the default download controller is the
            // collecting wrapper around the "Base" SearchDownloadController.
            Container.RegisterSingleton<IDownloadController<SearchResultCollection, DownloadItemInformation>, SearchDownloadController>("Base");
            Container.RegisterSingleton<CollectingSearchResultDataDownloadController>(new PartialInjectionConstructor(new ResolvedParameter<IDownloadController<SearchResultCollection, DownloadItemInformation>>("Base")));
            Container.RegisterType<IDownloadController<SearchResultCollection, DownloadItemInformation>, CollectingSearchResultDataDownloadController>();
            Container.RegisterType<IFunctionProviderSource, FunctionProviderSource>("Base", new ContainerControlledLifetimeManager());
            Container.RegisterSingleton<CollectingFunctionProviderSource>(new PartialInjectionConstructor(new ResolvedParameter<IFunctionProviderSource>("Base")));
            // Plain IFunctionProviderSource requests reach CollectingFunctionProviderSource, which
            // wraps the container-controlled "Base" FunctionProviderSource.
            Container.RegisterType<IFunctionProviderSource, CollectingFunctionProviderSource>();
        }
    }
}
