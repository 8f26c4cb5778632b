/*
 * Builds the dependency container for producing published assets. The constructor takes a web
 * connector and application information, and ConfigureContainer registers them together with the
 * caller's synchronization context. It replaces interactive services such as undo, usage counting,
 * command bar, event aggregation, progress GUI, favorites and series providers with null or no-op
 * types. It also wires decorator chains for entity and file loading. RunCore is empty, so this
 * class adds no startup work of its own.
 */
using System.Threading;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Lists;
using ZallaRen.Analytics.Membership;
using ZallaRen.Analytics.Request;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Types;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Uploadable;
using ZallaRen.DataSeries;
using ZallaRen.Logging;
using ZallaRen.Membership;
using ZallaRen.Translations;
using ZallaRen.UsageStatistics;
using ZallaRen.Unity;
using ZallaRen.WpfClient.ContainerUtilities;
using ZallaRen.WpfClient.Controls.ColorPickerControl;
using ZallaRen.WpfClient.Controls.FontPickerControl;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ProgressTracker;
using ZallaRen.WpfClient.PublishableAssetFactories;
using ZallaRen.WpfClient.Utilities;
using Prism.Events;
using Prism.Unity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace ZallaRen.WpfClient.PublishedAssets
{
	public class PublishedAssetFactoryBootstrapper : AnalyticsBootstrapper<DefaultWpfClientConfigurator, ApplicationInformationBase>
	{
		private IWebConnector webConnector;
		private IApplicationInformation applicationInformation;

		/// <summary>
		/// Both arguments are only stored here and then registered as container instances in
		/// ConfigureContainer.
		/// </summary>
		public PublishedAssetFactoryBootstrapper(IWebConnector webConnector, IApplicationInformation applicationInformation)
		{
			this.webConnector = webConnector;
			this.applicationInformation = applicationInformation;
		}

		protected override void ConfigureContainer()
		{
			base.ConfigureContainer();

			// The context is captured from whichever thread runs ConfigureContainer, so consumers
			// that resolve it will post to that thread.
			Container.RegisterInstance(SynchronizationContext.Current);
			Container.RegisterInstance(webConnector);
			Container.RegisterInstance(applicationInformation);

			// Just take the defaults for ColorFavorites and FontFavorites
            Container.RegisterType<IColorFavorites, NoColorFavorites>();
            Container.RegisterType<IFontFavorites, NoFontFavorites>();

			// No undo for published assets
			Container.RegisterType<IUndoManager, NoUndoManager>();

			// No usage counter for published assets
			Container.RegisterType<IUsageCounter, NullUsageCounter>();

			Container.RegisterType<IPerDocumentResolver, PerDocumentUnityContainerAdapter>();

			Container.RegisterType<ICommandBarService, NullCommandBarService>();
			Container.RegisterType<IEventAggregator, NoEventAggregator>();

			// ContainerControlledLifetimeManager keeps one shared instance per container, while
			// the plain RegisterType lines give a new instance on each resolve.
			Container.RegisterType<IForeground, DispatcherForeground>(
                new ContainerControlledLifetimeManager());

            Container.RegisterType<IProgressTrackerController, ProgressTrackerControllerNoGui>(
                new ContainerControlledLifetimeManager());

			Container.RegisterInstance<IDbLanguageAccessor>(FixedDbLanguageAccessor.English);

			Container.RegisterType<IMyListCatalog, MyListCatalog>();

			Container.RegisterType<ISeriesProviderManager, NullSeriesProviderManager>();

			Container.RegisterSingleton<StrongReferenceCache>();
			Container.RegisterType<IItemCache<DictionaryAttributeDefinition>, StrongReferenceCache>(new ContainerControlledLifetimeManager());

			// The named "Base" EntityLoader singleton is wrapped by the CollectingEntityLoader
			// singleton, and unnamed IEntityLoader requests get that wrapper. A separate
			// "RealLoader" EntityLoader singleton goes straight into
			// DictionaryAttributeDatabaseManager, so attribute loading bypasses the collecting
			// wrapper and uses a different loader instance than "Base".
			Container.RegisterType<IEntityLoader, EntityLoader>("Base", new ContainerControlledLifetimeManager());
            Container.RegisterSingleton<CollectingEntityLoader>(new PartialInjectionConstructor(new ResolvedParameter<IEntityLoader>("Base")));
            Container.RegisterType<IEntityLoader, CollectingEntityLoader>();
            Container.RegisterSingleton<IEntityLoader, EntityLoader>("RealLoader");
            Container.RegisterSingleton<DictionaryAttributeDatabaseManager>(new PartialInjectionConstructor(new ResolvedParameter<IEntityLoader>("RealLoader")));
			Container.RegisterType<IDictionaryAttributeDatabase, DictionaryAttributeDatabaseManager>();

            // This follows the same decorator pattern as the entity loader. Unnamed IFileLoader
            // requests get LoggingFileLoader, which wraps the "Base" FileLoader singleton.
            Container.RegisterType<IFileLoader, FileLoader>("Base", new ContainerControlledLifetimeManager());
			Container.RegisterSingleton<LoggingFileLoader>(new PartialInjectionConstructor(new ResolvedParameter<IFileLoader>("Base")));
            Container.RegisterType<IFileLoader, LoggingFileLoader>();

            // Analysis types are registered last, on top of all the services above.
            DefaultWpfAnalysisRegistration.Register(Container);
		}

		protected override void RunCore()
		{
		}
	}
}
