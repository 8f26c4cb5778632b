#region Using Directives

using System.Threading;

using Unity;
using Unity.Injection;
using Unity.Lifetime;

using ZallaRen.Common;
using ZallaRen.Analytics.Lists;
using ZallaRen.Analytics;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.AccountSettings;
using ZallaRen.Communication.Download;
using ZallaRen.UsageStatistics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Unity;
using ZallaRen.Translations;
using ZallaRen.Communication.Entity;
using CollectorNamespace = ZallaRen.AnalyticsProperties.ContainerUtilities;
using ZallaRen.Communication.Search;

#endregion Using Directives

namespace ZallaRen.AnalyticsProperties.Services.ChartResourceFactory
{
    #region Class ChartResourceFactoryBaseBootstrapper

    /// <summary>
    /// Base Bootstrapper for Chart Resources Factory
    /// </summary>
    /// 
    /// <typeparam name="TConfig">TConfig</typeparam>
    /// <typeparam name="TAppInfo">TAppInfo</typeparam>
    /// 
    public abstract class ChartResourceFactoryBaseBootstrapper<TConfig, TAppInfo> : AnalyticsBootstrapper<TConfig, TAppInfo>
        where TAppInfo : IApplicationInformation
        where TConfig : IAnalyticsConfigurator
    {
        #region Private Fields

        /// <summary>
        /// Kept only so ConfigureContainer can register these exact instances into this container.
        /// </summary>
        private IWebConnector                       _webConnector;
        private IAccountRoleSource                  _accountRoleSource;
        private IApplicationInformation             _applicationInformation;

        #endregion Private Fields

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// 
        /// <param name="webConnector">IWebConnector</param>
        /// <param name="accountRoleSource">IAccountRoleSource</param>
        /// <param name="applicationInformation">IApplicationInformation</param>
        /// <param name="global">IResolver</param>
        /// 
        protected ChartResourceFactoryBaseBootstrapper(
            IWebConnector webConnector,
            IAccountRoleSource accountRoleSource,
            IApplicationInformation applicationInformation,
            IResolver global
            )
        {
            _webConnector               = webConnector;
            _accountRoleSource          = accountRoleSource;
            _applicationInformation     = applicationInformation;
            Global                      = global;
        }

        #endregion Constructor

        #region Protected Properties

        /// <summary>
        /// Gets the global resolver
        /// </summary>
        protected IResolver Global { get; }

        #endregion Protected Properties

        #region AnalyticsBootstrapper Overrides

        /// <summary>
        /// Run
        /// </summary>
        /// 
        protected override void RunCore()
        {
        }


        /// <summary>
        /// Configures the Container
        /// </summary>
        protected override void ConfigureContainer()
        {
            // ... call to base
            //
            base.ConfigureContainer();

            // We need to register the dispatcher used by this thread in the container
            // in order to be able to resolve sharedDataCache which need the synchronizationContext
            //
            this.Container.RegisterInstance<SynchronizationContext>(SynchronizationContext.Current);



            // Note: We hack in our objects by injecting them into the application container. We need
            // - on the downside:  to re-register them at each document container
            // - on the plus:      lazy loading of entities and series by the box without receiving infos as events.
            // 

            // ... copy individual objects from the Global container to the application container
            //
            this.Container.RegisterInstance<IWebConnector>(_webConnector);
            this.Container.RegisterInstance<IAccountRoleSource>(_accountRoleSource);
            this.Container.RegisterInstance<IApplicationInformation>(_applicationInformation);


            // The global function provider instance itself is registered, so both containers share
            // one provider.
            this.Container.RegisterInstance<IBuiltInFunctionProvider>(this.Global.Resolve<IBuiltInFunctionProvider>());

            // Usage counting is replaced by NullUsageCounter; with no lifetime given, each resolve
            // gets a new instance.
            this.Container.RegisterType<IUsageCounter, NullUsageCounter>();

            Container.RegisterType<IPerDocumentResolver, PerDocumentUnityContainerAdapter>();


            // The database language is fixed to English in this container.
            this.Container.RegisterInstance<IDbLanguageAccessor>(FixedDbLanguageAccessor.English);
            // The global catalog is registered under "Base" so the collector can take it as its
            // inner catalog. An unnamed parameter would resolve IMyListCatalog to the collector
            // itself.
            this.Container.RegisterInstance<IMyListCatalog>("Base", this.Global.Resolve<IMyListCatalog>());
            this.Container.RegisterSingleton<CollectorNamespace.MyListCatalogCollector>(new PartialInjectionConstructor(new ResolvedParameter<IMyListCatalog>("Base")));
            // Every unnamed IMyListCatalog resolve now yields the singleton collector, so all list
            // access passes through one recorder.
            this.Container.RegisterType<IMyListCatalog, CollectorNamespace.MyListCatalogCollector>();

            // ... hacking in layer: compute we own
            //
            this.Container.RegisterSingleton<CollectorNamespace.StrongReferenceCache>();
            // The interface registration is container-controlled too, so repeated resolves in this
            // container share one cache.
            this.Container.RegisterType<IItemCache<DictionaryAttributeDefinition>, CollectorNamespace.StrongReferenceCache>(new ContainerControlledLifetimeManager());

            // Same wrapping as the list catalog: the global series catalog under "Base" is the
            // inner catalog of the singleton collector.
            this.Container.RegisterInstance<ISeriesCatalog>("Base", Global.Resolve<ISeriesCatalog>());
            this.Container.RegisterSingleton<CollectorNamespace.CollectingInHouseSeriesCatalog>(new PartialInjectionConstructor(new ResolvedParameter<ISeriesCatalog>("Base")
                )
            );
            this.Container.RegisterType<ISeriesCatalog, CollectorNamespace.CollectingInHouseSeriesCatalog>();


            // The "Base" copy feeds the collector; the unnamed IEntityLoader resolves to the
            // collector, so its loads are recorded.
            this.Container.RegisterInstance<IEntityLoader>("Base", Global.Resolve<IEntityLoader>());
            this.Container.RegisterSingleton<CollectorNamespace.CollectingEntityLoader>(new PartialInjectionConstructor(new ResolvedParameter<IEntityLoader>("Base")));
            this.Container.RegisterType<IEntityLoader, CollectorNamespace.CollectingEntityLoader>();




            // ... needed by DictionaryAttributeDatabaseManager underneath the container
            //
            this.Container.RegisterInstance<IEntityLoader>("RealLoader", Global.Resolve<IEntityLoader>());
            // The global loader is given under a separate name, so the attribute database loads
            // without the collector and its entities are not recorded.
            this.Container.RegisterSingleton<DictionaryAttributeDatabaseManager>(new PartialInjectionConstructor(new ResolvedParameter<IEntityLoader>("RealLoader")));
            this.Container.RegisterType<IDictionaryAttributeDatabase, DictionaryAttributeDatabaseManager>();




            //  .... register analyses types this document supports
            //
            DefaultWpfAnalysisRegistration.Register(this.Container);



            // ... hacking in layer: controllers we own
            //
            this.Container.RegisterInstance<IDownloadController<SearchResultCollection, DownloadItemInformation>>("Base", Global.Resolve<IDownloadController<SearchResultCollection, DownloadItemInformation>>());
            // The global search download controller becomes the inner controller of a collecting
            // singleton, so search results a chart used are recorded.
            this.Container.RegisterSingleton<CollectorNamespace.CollectingSearchResultDataDownloadController>(new PartialInjectionConstructor(new ResolvedParameter<IDownloadController<SearchResultCollection, DownloadItemInformation>>("Base")));
            this.Container.RegisterType<IDownloadController<SearchResultCollection, DownloadItemInformation>, CollectorNamespace.CollectingSearchResultDataDownloadController>();


            // ... hacking in layer: collected fuctions
            //
            this.Container.RegisterInstance<IFunctionProviderSource>("Base", Global.Resolve<IFunctionProviderSource>());
            // Functions are wrapped the same way: the unnamed source is the collector, and "Base"
            // holds the global one.
            this.Container.RegisterSingleton<CollectorNamespace.CollectingFunctionProviderSource>(new PartialInjectionConstructor(new ResolvedParameter<IFunctionProviderSource>("Base")));
            this.Container.RegisterType<IFunctionProviderSource, CollectorNamespace.CollectingFunctionProviderSource>();

            // ... hcaing in layer: collected cached series
            //
            this.Container.RegisterInstance(Global.Resolve<Communication.Cache.ICachePolicyManager>());
        }
        #endregion AnalyticsBootstrapper Overrides
    }
    #endregion Class ChartResourceFactoryBaseBootstrapper
}
