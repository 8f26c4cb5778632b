/*
 * Puts the client's communication services into a Unity container and makes their settings known
 * to the settings repository. Register maps each interface to its class, mostly as one shared
 * instance per container. RegisterConfiguration ties each settings interface to its class and to
 * the sources that the program's configurator returns for it. ScavengeCaches starts the data
 * cache's cleanup without waiting for it.
 */
using Unity;
using ZallaRen.AccountSettings;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.DocumentLabels;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.EntityLocations;
using ZallaRen.Communication.EntityRestrictions;
using ZallaRen.Communication.PerformanceReporting;
using ZallaRen.Communication.PerformanceTest;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;

namespace ZallaRen.Communication
{
	/// <summary>
	/// The client side of the conversation with the data server, as every program registers it
	/// (through DefaultFrameworkRegistration): the connector settings, the connector that signs in
	/// with the configured user name and password (a program that signs in through an account
	/// provider puts the facade connector over it, OAuthConnectorConfiguration), the cache and its
	/// policies, the loaders of entities, search results, files and the database's trees, and the
	/// services over them (entity locations, document labels, performance reports, the test of the
	/// servers).
	/// </summary>
	public static class DefaultCommunicationRegistration
	{
		public static void Register(IUnityContainer container)
		{
			// Read on each use, so that a saved change or another profile applies at once.
			container.RegisterFactory<IConnectorConfiguration>(c => c.Resolve<ISettingsRepository>().Load<IConnectorConfiguration>().Result);

			// The requestor is a singleton under its own type, and the interface is only mapped to
			// that type, so both resolve to the same instance; AccessTokenWebConnector takes the
			// concrete type in its constructor.
			container.RegisterSingleton<WebConnectorRequestor>();
			container.RegisterType<IWebConnectorRequestor, WebConnectorRequestor>();
			container.RegisterSingleton<IWebConnectorProxySelector, WebConnectorProxySelector>();
			// Same pattern as the requestor: IWebConnector and IWebConnectorNoLogin are both
			// mapped to the one WebConnector singleton, so both interfaces reach the same
			// connector object.
			container.RegisterSingleton<WebConnector>();
			container.RegisterType<IWebConnector, WebConnector>();
			container.RegisterType<IWebConnectorNoLogin, WebConnector>();
			container.RegisterSingleton<IAccountInformationHandler, AccountInformationHandler>();
			container.RegisterSingleton<ICommunicationPerformanceController, CommunicationPerformanceController>();
			container.RegisterSingleton<IPerformanceReporter, PerformanceReporter>();
			container.RegisterType<IUserRoleDownloader, UserRoleDownloader>();
			container.RegisterSingleton<AccountInformation.IAddOnDatabaseProvider, AccountInformation.AddOnDatabaseProvider>();

			// As a singleton, CachePolicyManager keeps its loaded policies for the whole run, so
			// the CachePolicies request is made once and asked again only after it failed.
			container.RegisterSingleton<ICachePolicyManager, CachePolicyManager>();
			container.RegisterSingleton<IDataCache, DataCache>();
			container.RegisterSingleton<IEntityLoader, EntityLoader>();
			container.RegisterSingleton<IEntityDefinitionCollectionSource, EntityDefinitionCollectionSource>();
			container.RegisterSingleton<IDictionaryAttributeCollectionSource, DictionaryAttributeCollectionSource>();
			container.RegisterSingleton<IDownloadController<SearchResultCollection, DownloadItemInformation>, SearchDownloadController>();
			container.RegisterSingleton<ISearchResultLoader, SearchResultLoader>();
			container.RegisterSingleton<IRelativeReferenceResolver, RelativeReferenceResolver>();
			container.RegisterSingleton<IDownloadAndDeserialize, DownloadAndDeserialize>();
			container.RegisterSingleton<IFileLoader, FileLoader>();
			container.RegisterSingleton<IFileTransactionLoader, FileTransactionLoader>();
			container.RegisterSingleton<FileStorage.Remote.IProviderConfigurationSource, FileStorage.Remote.ProviderConfigurationSource>();
			container.RegisterSingleton<FileStorage.IStorageProvider, FileStorage.Remote.RemoteStorageProvider>();
			// The storage provider is cast rather than registered again, so both interfaces reach
			// the one RemoteStorageProvider; anything registered for IStorageProvider in its place
			// must also implement IQuanovelStorageProvider, or resolving this throws an
			// InvalidCastException.
			container.RegisterFactory<FileStorage.IQuanovelStorageProvider>(c => (FileStorage.IQuanovelStorageProvider)c.Resolve<FileStorage.IStorageProvider>());
			container.RegisterSingleton<FileStorage.IStorageRepository, FileStorage.StorageRepository>();
			container.RegisterSingleton<IEntityRestrictionsDownloader, EntityRestrictionsDownloader>();
			container.RegisterSingleton<IEntityCommentLoader, EntityCommentLoader>();
			container.RegisterSingleton<IEntityLocationDownloader, EntityLocationDownloader>();
			container.RegisterSingleton<ITreeNodeLocationLoader, TreeNodeLocationLoader>();
			container.RegisterSingleton<Providers.DefaultDatabase.ITreeLoader, Providers.DefaultDatabase.TreeLoader>();
			container.RegisterSingleton<IDocumentLabelsProvider, DocumentLabelsProvider>();
			container.RegisterSingleton<ITitleGenerator, TitleGenerator>();
			// Resolves the base interface to the ITitleGenerator singleton, so both names share
			// one generator.
			container.RegisterFactory<Common.Utilities.ITitleGeneratorBase>(c => c.Resolve<ITitleGenerator>());
		}

		/// <summary>
		/// The communication settings, from the sources that the program's configurator gives.
		/// </summary>
		public static void RegisterConfiguration(ISettingsRepository settings)
		{
			// The configurator comes from the repository's own resolver, so it must be registered
			// there before this runs; each of its Configure calls supplies the sources for one
			// setting.
			var configurator = settings.Resolver.Resolve<IFrameworkConfigurator>();

			settings.RegisterSetting<IConnectorConfiguration, ConnectorConfiguration>(null!, configurator.ConfigureConnectorConfiguration(), null!);
			// Editing and reading share the one ConnectorConfiguration class.
			settings.AddTypeMapping<IEditableConnectorConfiguration, ConnectorConfiguration>();
			settings.RegisterSetting<ICommunicationState, CommunicationState>(null!, configurator.ConfigureCommunicationState(), null!);
			settings.RegisterSetting<IAccountProfileConfiguration, AccountProfileConfiguration>(null!, configurator.AccountProfileConfiguration(), null!);
			settings.AddTypeMapping<IEditableAccountProfileConfiguration, AccountProfileConfiguration>();
			settings.RegisterSetting<ProfileManagement.ICommunicationProfiles, ProfileManagement.CommunicationProfiles>(null!, configurator.ConfigureCommunicationProfiles(), null!);
			settings.RegisterSetting<IOnDiskCacheConfiguration, OnDiskCacheConfiguration>(null!, configurator.ConfigureOnDiskCacheConfiguration(), null!);
			settings.RegisterSetting<IItemMemoryCacheConfiguration, ItemMemoryCacheConfiguration>(null!, configurator.ConfigureSeriesMemoryCacheConfiguration(), null!);
			// Only this setting passes a third argument, overrides of its defaults; the other
			// calls pass null there.
			settings.RegisterSetting<IDictionaryAttributeCollectionConfiguration, DictionaryAttributeCollectionConfiguration>(null!,
				configurator.ConfigureDictionaryAttributeCollectionConfiguration(), configurator.OverrideDictionaryAttributeCollectionConfigurationDefaults());
		}

		public static void ScavengeCaches(IUnityContainer container)
		{
			// The returned task is discarded, so the method returns at once and does not observe
			// the cleanup's completion or failure.
			_ = container.Resolve<IDataCache>().ScavengeCache();
		}
	}
}
